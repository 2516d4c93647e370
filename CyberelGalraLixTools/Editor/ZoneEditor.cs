using System.Collections.Generic;
using System.Linq;
using MediaColor = System.Windows.Media.Color;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// The editor's side of a zone: its place in the list, the colours of its first action and
    /// the colours the on-screen preview shows at each step.
    /// </summary>
    public partial class Zone
    {
        /// <summary>Preview steps one action lasts at normal duration.</summary>
        public const int ACTION_STEPS = 10;

        /// <summary>The zone's position in its list (kept by Zones).</summary>
        public int ZoneID { get; set; }

        public MediaColor PrimaryInitialColor
        {
            get { return FirstAction == null ? System.Windows.Media.Colors.Black : FirstAction.Color1; }
        }

        public MediaColor SecondaryInitialColor
        {
            get { return FirstAction == null ? System.Windows.Media.Colors.Black : FirstAction.Color2; }
        }

        /// <summary>A power-states zone: its first action is the play-power-status pseudo action.</summary>
        public bool HasPseudoAction()
        {
            return FirstAction != null && FirstAction.Type == ActionEnum.PlayPowerStatus;
        }

        public void SetColorsToFirstAction(MediaColor primaryColor, MediaColor secondaryColor)
        {
            if (FirstAction == null)
            {
                return;
            }
            FirstAction.Color1 = primaryColor;
            FirstAction.Color2 = secondaryColor;
        }

        public void SetFirstActionTypeInSelectedZones(ActionEnum newActionType)
        {
            if (FirstAction != null)
            {
                FirstAction.Type = newActionType;
            }
        }

        public MediaColor GetColorForIteration(int iteration, out bool isOver)
        {
            uint argb = GetArgbForIteration(iteration, out isOver);
            return MediaColor.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>
        /// The colour (ARGB) shown at one step of the preview. Actions play one after the other, each
        /// for ACTION_STEPS steps times its duration: a colour holds Color1, a morph fades from Color1
        /// to Color2, a pulse shows Color1 for its first half and black for the second. isOver is set
        /// from the last step of the first pass on; a looping zone starts again, any other keeps its
        /// last colour. A zone without actions is black and over at once.
        /// </summary>
        public uint GetArgbForIteration(int iteration, out bool isOver)
        {
            List<Action> actions = Actions.Where(action => action.Type != ActionEnum.Ignore).ToList();
            int total = actions.Sum(action => stepsOf(action));
            isOver = iteration >= total - 1;
            if (total == 0)
            {
                return 0xFF000000;
            }

            int step = Loop ? iteration % total : System.Math.Min(iteration, total - 1);
            foreach (Action action in actions)
            {
                int steps = stepsOf(action);
                if (step < steps)
                {
                    return colorAt(action, step, steps);
                }
                step -= steps;
            }
            return 0xFF000000;
        }

        private static int stepsOf(Action action)
        {
            switch (action.Duration)
            {
                case DurationEnum.Long:
                    return ACTION_STEPS * 2;
                case DurationEnum.Medium_Long_4s:
                    return ACTION_STEPS * 4;
                default:
                    return ACTION_STEPS;
            }
        }

        private static uint colorAt(Action action, int step, int steps)
        {
            switch (action.Type)
            {
                case ActionEnum.Morph:
                    return blend(action.Color1Argb, action.Color2Argb, step, steps - 1);
                case ActionEnum.Pulse:
                    return step < steps / 2 ? action.Color1Argb : 0xFF000000;
                default:
                    return action.Color1Argb;
            }
        }

        private static uint blend(uint from, uint to, int step, int last)
        {
            uint result = 0;
            for (int shift = 0; shift < 32; shift += 8)
            {
                int a = (int)((from >> shift) & 0xFF);
                int b = (int)((to >> shift) & 0xFF);
                result |= (uint)(a + (b - a) * step / last) << shift;
            }
            return result;
        }
    }

    public partial class Zones
    {
        public IEnumerable<Zone> GetSortedZonesByZoneID()
        {
            return this.OrderBy(zone => zone.ZoneID).ToList();
        }

        protected override void InsertItem(int index, Zone item)
        {
            base.InsertItem(index, item);
            renumber();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            renumber();
        }

        private void renumber()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ZoneID = i;
            }
        }
    }
}

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// A visualization and its copies (the editor's lists hold copies) are the same visualization:
    /// equal when model and ID are, so a copy finds and removes the theme's own in a list.
    /// </summary>
    public partial class Visualization
    {
        public override bool Equals(object obj)
        {
            var other = obj as Visualization;
            return other != null && other.ID == ID && other.Model == Model;
        }

        public override int GetHashCode()
        {
            return ID ^ (Model ?? "").GetHashCode();
        }
    }

    public partial class Visualizations
    {
        /// <summary>The visualization of the model with that name, or null.</summary>
        public Visualization this[string model, string name]
        {
            get { return Get(model, name); }
        }
    }
}
