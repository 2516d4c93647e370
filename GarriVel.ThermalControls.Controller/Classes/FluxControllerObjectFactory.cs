/*
 * Builds helper objects for the controller without starting anything: a taskbar icon operations
 * wrapper bound to a given icon, and a process set up to run CommandCenter.exe from the startup
 * folder.
 */
using System.Diagnostics;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.CommandCenter.Tools.Classes.TaskbarIcon;

namespace GarriVel.ThermalControls.Controller.Classes
{
    public class FluxControllerObjectFactory
    {
        public static TaskbarIconOperations NewTaskbarIconOperations(TaskbarIcon icon)
        {
            return new FullTaskbarIconOperations()
            {
                Icon = icon
            };
        }

        public static Process NewThermalControlsProcess()
        {
            // The caller must call Start on the result, and the quotes keep Thermal Controls
            // together as one argument after /L.
            return new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,                
                    FileName = ApplicationSettings.StartupPath + @"\CommandCenter.exe",
                    Arguments = "/L \"Thermal Controls\""
                }
            };
        }
    }
}
