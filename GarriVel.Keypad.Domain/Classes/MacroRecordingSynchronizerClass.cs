using System;

namespace GarriVel.Keypad.Domain.Classes
{
    /// <summary>
    /// The keypad macro recording synchronizer hosted as MacroRecordingSynchronizer_SERVER by the Command Center remoting service;
    /// nothing in this product calls a member of it yet.
    /// </summary>
    public class MacroRecordingSynchronizerClass : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
