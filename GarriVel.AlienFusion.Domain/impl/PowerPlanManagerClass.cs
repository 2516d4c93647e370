using System;
using System.Collections.Generic;
using PowerSchemes;

namespace GarriVel.AlienFusion.Domain.impl
{
    /// <summary>
    /// Power plans from the OS power-scheme API (powrprof). Each read asks the system again, so
    /// a manager sees switches made through any other manager.
    /// </summary>
    public class PowerPlanManagerClass : IPowerPlanManager
    {
        // Shared by every manager of the process: each service instance owns its own manager, so a
        // listener hears a switch whichever manager made it.
        private static EventHandler activePlanChanged;

        public event EventHandler ActivePlanChanged
        {
            add { activePlanChanged += value; }
            remove { activePlanChanged -= value; }
        }

        public List<IPowerPlan> Plans
        {
            get
            {
                List<IPowerPlan> plans = new List<IPowerPlan>();
                Guid id;
                for (uint i = 0; PowrProf.PowerEnumerate(i, out id) == PowrProf.ERROR_SUCCESS; i++)
                {
                    IPowerPlan plan = readPlan(id);
                    if (plan != null)
                    {
                        plans.Add(plan);
                    }
                }
                return plans;
            }
        }

        public IPowerPlan ActivePlan
        {
            get
            {
                Guid id;
                return PowrProf.PowerGetActiveScheme(out id) == PowrProf.ERROR_SUCCESS ? readPlan(id) : null;
            }
        }

        public IPowerPlan getPlan(Guid id)
        {
            return readPlan(id);
        }

        public void activate(IPowerPlan plan)
        {
            PowrProf.PowerSetActiveScheme(plan.Id);
        }

        public void activeChanged()
        {
            activePlanChanged?.Invoke(this, EventArgs.Empty);
        }

        private static IPowerPlan readPlan(Guid id)
        {
            string name, description;
            if (PowrProf.PowerReadFriendlyName(id, out name) != PowrProf.ERROR_SUCCESS)
            {
                return null;
            }
            PowrProf.PowerReadDescription(id, out description);
            return new PowerScheme(id, name, description);
        }

        private class PowerScheme : IPowerPlan
        {
            public PowerScheme(Guid id, string name, string description)
            {
                Id = id;
                Name = name;
                Description = description;
            }

            public Guid Id { get; }
            public string Name { get; }
            public string Description { get; }
        }
    }
}
