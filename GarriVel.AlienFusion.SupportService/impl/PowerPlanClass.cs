using System;
using GarriVel.AlienFusion.SupportService;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// The plain copy of a plan handed to callers (kept beside the PowerPlan shape it implements,
    /// since the domain sits below this library).
    /// </summary>
    public class PowerPlanClass : PowerPlan
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
