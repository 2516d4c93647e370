using System;

namespace GarriVel.Keypad.Domain.Classes
{
    /// <summary>
    /// The keypad profile manager hosted as KeypadProfileManager_SERVER by the Command Center remoting service;
    /// nothing in this product calls a member of it yet.
    /// </summary>
    public class ProfileManagerClass : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
