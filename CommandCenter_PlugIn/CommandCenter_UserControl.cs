using System.Windows.Controls;

namespace GarriVel.CC_PlugIn
{
    public delegate void UnloadingControlEventHandler(CommandCenter_UserControl control);

    /// <summary>
    /// Base of a control hosted by a Command Center window: the host asks it with Close whether it may go
    /// (false keeps it), and closes itself when the control raises UnloadingControl.
    /// </summary>
    public class CommandCenter_UserControl : UserControl
    {
        public CommandCenter_UserControl()
        {
        }

        public CommandCenter_UserControl(ICommandCenterPlugIn plugIn)
        {
            PlugIn = plugIn;
        }

        public event UnloadingControlEventHandler UnloadingControl;

        protected ICommandCenterPlugIn PlugIn { get; private set; }

        public virtual bool Close(bool force)
        {
            return true;
        }
    }
}
