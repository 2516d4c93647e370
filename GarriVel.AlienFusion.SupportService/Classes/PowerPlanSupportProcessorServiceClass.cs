/*
 * Switches the active power plan by Guid, using a plan manager that the constructor gets from
 * ClassFactory. SetActivePowerPlan looks the plan up, activates it, then signals the change.
 */
using System;
using GarriVel.AlienFusion.Domain;
using GarriVel.AlienFusion.Domain.impl;

namespace GarriVel.AlienFusion.SupportService.Classes
{
    public class PowerPlanSupportProcessorServiceClass : PowerPlanSupportProcessorService
    {
        private IPowerPlanManager powerPlanManager;

        public void SetActivePowerPlan(Guid id)
        {
            IPowerPlan plan = powerPlanManager.getPlan(id);
            // When getPlan returns null, nothing is activated or signalled and no error is raised.
            if (plan != null)
            {
                powerPlanManager.activate(plan);
                powerPlanManager.activeChanged();
            }
        }

        public PowerPlanSupportProcessorServiceClass()
        {
            powerPlanManager = ClassFactory.newPowerPlanManager();
        }
    }
}
