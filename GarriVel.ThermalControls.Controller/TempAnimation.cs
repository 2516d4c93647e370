/*
 * A DoubleAnimation whose value calculation also records the clock's previous and current
 * progress, while the interpolated value itself comes unchanged from the base class.
 */
using System.Windows.Media.Animation;
using System.Windows;

namespace GarriVel.ThermalControls.Controller
{
    public class TempAnimation : DoubleAnimation
    {
        double lastProgress = 0;
        double currentProgress = 0;

        public TempAnimation() 
        { 
        }

        /// <summary>
        /// Clones and frozen copies, from which the clocks are built, are TempAnimations too.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new TempAnimation();
        }

        protected override double GetCurrentValueCore(double defaultOriginValue, double defaultDestinationValue, AnimationClock animationClock)
        {
            // Shifts before reading, so progress readings of 0.4 then 0.5 leave lastProgress 0.4
            // and currentProgress 0.5.
            lastProgress = currentProgress;
            currentProgress = animationClock.CurrentProgress.Value;

            return base.GetCurrentValueCore(defaultOriginValue, defaultDestinationValue, animationClock);
        }
    }
}
