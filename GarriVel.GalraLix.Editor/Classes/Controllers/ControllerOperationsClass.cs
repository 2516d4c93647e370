/*
 * Checks whether the controller program at ApplicationSettings.ControllerFullName is running, and
 * starts it, by delegating to one ProgramsOperationsClass set up in the constructor. The process
 * name it looks for is that path's file name without its extension.
 */
using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Classes;

namespace GarriVel.GalraLix.Editor.Classes.Controllers
{
    public class ControllerOperationsClass : ControllerOperations
    {
        private readonly ProgramsOperations operations; 
        
        public ControllerOperationsClass()
        {
            operations = new ProgramsOperationsClass()
                         {
                            ProgramNameInTaskManager = System.IO.Path.GetFileNameWithoutExtension(ApplicationSettings.ControllerFullName),
                            FullPathProgramName = ApplicationSettings.ControllerFullName
                         };
        }

        public bool IsControllerRunning()
        {
            return operations.IsProgramRunning();
        }

        public void RunController()
        {
            operations.RunProgram();
        }
    }
}
