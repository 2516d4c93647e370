using System;
using System.Linq;
using GarriVel.AlienFusion.Domain.impl;
using GarriVel.AlienFusion.SupportService.Classes;
using Xunit;

namespace GalraLix.Tests.PowerPlans
{
    public class PowerPlansTests
    {
        [Fact]
        public void ListingGivesEveryPlanAsCopies()
        {
            var plans = new PowerPlanSupportReaderServiceClass().GetAllPowerPlans();

            Assert.Equal(new[] { "381b4222-f694-41f0-9685-ff5bb260df2e", "8c5e7fda-e8bf-4a96-9a85-a6e23a8c635c", "a1841308-3541-4fab-bc81-f71556f20b4a" },
                         plans.Select(p => p.Id.ToString()));
            Assert.Equal(new[] { "Balanced", "High performance", "Power saver" }, plans.Select(p => p.Name));
            Assert.All(plans, p => Assert.False(string.IsNullOrEmpty(p.Description)));

            plans[0].Name = "changed";
            plans[0].Id = Guid.NewGuid();
            var again = new PowerPlanSupportReaderServiceClass().GetAllPowerPlans();
            Assert.Equal("Balanced", again[0].Name);
            Assert.Equal(new Guid("381b4222-f694-41f0-9685-ff5bb260df2e"), again[0].Id);
        }

        [Fact]
        public void SwitchingIsReadByANewReaderAfterListenersAreTold()
        {
            var reader = new PowerPlanSupportReaderServiceClass();
            Guid before = reader.GetActivePowerPlan();
            Guid other = reader.GetAllPowerPlans().First(p => p.Id != before).Id;
            Guid heard = Guid.Empty;
            var listener = ClassFactory.newPowerPlanManager();
            EventHandler onChanged = (s, e) => heard = listener.ActivePlan.Id;
            listener.ActivePlanChanged += onChanged;
            try
            {
                new PowerPlanSupportProcessorServiceClass().SetActivePowerPlan(other);
            }
            finally
            {
                listener.ActivePlanChanged -= onChanged;
            }

            Assert.Equal(other, new PowerPlanSupportReaderServiceClass().GetActivePowerPlan());
            Assert.Equal(other, heard);
        }

        [Fact]
        public void SwitchingToAnUnknownIdChangesNothing()
        {
            Guid before = new PowerPlanSupportReaderServiceClass().GetActivePowerPlan();
            bool told = false;
            var listener = ClassFactory.newPowerPlanManager();
            EventHandler onChanged = (s, e) => told = true;
            listener.ActivePlanChanged += onChanged;
            try
            {
                new PowerPlanSupportProcessorServiceClass().SetActivePowerPlan(Guid.NewGuid());
            }
            finally
            {
                listener.ActivePlanChanged -= onChanged;
            }

            Assert.Equal(before, new PowerPlanSupportReaderServiceClass().GetActivePowerPlan());
            Assert.False(told);
        }
    }
}
