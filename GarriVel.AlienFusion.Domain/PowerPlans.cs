using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
    /// <summary>
    /// A power scheme of the system.
    /// </summary>
    public interface IPowerPlan
    {
        Guid Id { get; }
        string Name { get; }
        string Description { get; }
    }

    /// <summary>
    /// Reads the system's power schemes and switches the active one.
    /// </summary>
    public interface IPowerPlanManager
    {
        /// <summary>
        /// Raised by activeChanged() after a plan was activated.
        /// </summary>
        event EventHandler ActivePlanChanged;

        List<IPowerPlan> Plans { get; }
        IPowerPlan ActivePlan { get; }
        IPowerPlan getPlan(Guid id);
        void activate(IPowerPlan plan);
        void activeChanged();
    }
}
