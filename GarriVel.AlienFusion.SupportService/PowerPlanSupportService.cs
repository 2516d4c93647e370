/*
 * Declares the power plan contracts: a plan record, a service that sets the active plan by id, and
 * one that reads plans.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.SupportService
{
    public interface PowerPlan
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
    }

    /// <summary>
    /// update power plans
    /// </summary>
    public interface PowerPlanSupportProcessorService
    {
        void SetActivePowerPlan(Guid id);
    }

    /// <summary>
    /// reading power plans
    /// </summary>
    public interface PowerPlanSupportReaderService
    {
        List<PowerPlan> GetAllPowerPlans();
        /// <summary>
        /// Returns the Guid only, not the full plan.
        /// </summary>
        Guid GetActivePowerPlan();
    }
}
