namespace GarriVel.AlienFusion.Domain.impl
{
    public static class ClassFactory
    {
        public static IPowerPlanManager newPowerPlanManager()
        {
            return new PowerPlanManagerClass();
        }
    }
}
