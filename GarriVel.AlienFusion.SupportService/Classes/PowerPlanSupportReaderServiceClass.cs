/*
 * Reads power plans through a plan manager that the constructor gets from ClassFactory.
 * GetAllPowerPlans builds a new PowerPlanClass for each plan, holding its id, name and
 * description. GetActivePowerPlan returns only the active plan's id.
 */
using System;
using System.Collections.Generic;
using GarriVel.AlienFusion.Domain;
using GarriVel.AlienFusion.Domain.impl;

namespace GarriVel.AlienFusion.SupportService.Classes
{
    public class PowerPlanSupportReaderServiceClass : PowerPlanSupportReaderService
    {
        private IPowerPlanManager powerPlanManager;

        public List<PowerPlan> GetAllPowerPlans()
        {
            // If the manager has no plans, the caller gets an empty list, not null.
            List<PowerPlan> powerPlans = new List<PowerPlan> ();
            foreach (IPowerPlan plan in powerPlanManager.Plans)
            {
                powerPlans.Add(new PowerPlanClass()
                {
                    Id = plan.Id,
                    Name = plan.Name,
                    Description = plan.Description
                });
            }

            return powerPlans;
        }

        public Guid GetActivePowerPlan()
        {
            // Gives only the Guid; callers match it against GetAllPowerPlans for the name.
            return powerPlanManager.ActivePlan.Id;
        }

        public PowerPlanSupportReaderServiceClass() {  
            powerPlanManager = ClassFactory.newPowerPlanManager();
        }
    }
}
