/*
 * Starts the controller and reports whether it runs.
 */
namespace GarriVel.GalraLix.Editor
{
    public interface ControllerOperations
    {
        void RunController();
        bool IsControllerRunning();
    }
}
