/*
 * Plain settable carrier for a profile's id and name, built by the reader service and returned as
 * ThermalProfile.
 */
using System;

namespace GarriVel.ThermalControls.SupportService.Classes
{
    public class ThermalProfileClass : ThermalProfile
    {
       #region Constructors
        public ThermalProfileClass()
        {
        }
        #endregion

       #region ThermalProfile Members

        public Guid Id { get; set; }
        public string Name { get; set; }

         #endregion
    }
}
