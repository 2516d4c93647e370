/*
 * Wraps an Action for display, exposing its type as flags and a localized label, its colors as
 * strings and brushes, and its duration as an int. The constructor subscribes to the action's
 * PropertyChanged. Each change is re-raised under the same name, followed by the names of the
 * derived properties that depend on it. Bindings to the flags and brushes therefore refresh when
 * Type or a color changes. Brushes are built anew on every read rather than cached.
 */
using System.ComponentModel;
using GarriVel.GalraLix.Editor.Properties;
using GarriVel.GalraLix.Tools;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor.Classes
{
    public class ActionViewClass : ActionView, INotifyPropertyChanged
    {
        public Action Action
        {
            get;
            private set;
        }

        public bool IsMorph { get { return Action.Type == ActionEnum.Morph; } }
        public bool IsPulse { get { return Action.Type == ActionEnum.Pulse; } }
        public bool IsColor { get { return Action.Type == ActionEnum.Color; } }
        /// <summary>
        /// True for every type except PlayPowerStatus, so exactly one of this and IsPlayPowerStatus
        /// is true at any time.
        /// </summary>
        public bool IsNormalAction { get { return Action.Type != ActionEnum.PlayPowerStatus; } }
        public bool IsPlayPowerStatus { get { return Action.Type == ActionEnum.PlayPowerStatus; } }
        /// <summary>
        /// Any type not listed in the switch yields an empty label.
        /// </summary>
        public string Type { get { string result = "";
            switch (Action.Type)
            {
                case ActionEnum.Morph:
                    result = Resources.Morph;
                    break;
                case ActionEnum.Pulse:
                    result = Resources.Pulse;
                    break;
                case ActionEnum.Color:
                    result = Resources.Color;
                    break;
                case ActionEnum.PlayPowerStatus:
                    result = Resources.PowerStatus;
                    break;
                
            }
            return result;
        } }
        public string Color1 { get { return Action.Color1.ToString(); } }
        public string Color2 { get { return Action.Color2.ToString(); } }
        public Brush PulseBrush { get
        {
            // Only Pulse actions show Color1 here; every other type gets a transparent brush, so
            // nothing visible is drawn.
            if (Action.Type != ActionEnum.Pulse)
                return Brushes.Transparent;
            return new SolidColorBrush(Action.Color1);
        } }
        public Brush FillBrush
        {
            get
            {
                switch (Action.Type)
                {
                    case ActionEnum.Color:
                        return new SolidColorBrush(Action.Color1);
                    case ActionEnum.Morph:
                        // An angle of 0 makes the gradient run horizontally, from Color1 on the
                        // left to Color2 on the right.
                        return new LinearGradientBrush(Action.Color1, Action.Color2, 0);
                    default:
                        return Brushes.Transparent;
                }
            }
        }

        public Brush Color1Brush
        {
            get
            {
                return new SolidColorBrush(Action.Color1);
            }
        }

        public Brush Color2Brush
        {
            get
            {
                return new SolidColorBrush(Action.Color2);
            }
        }

        public int Duration { get { return (int)Action.Duration; } }

        public ActionViewClass(Action action)
        {
            Action = action;
            // From here on, every change on the action is forwarded through this view's
            // PropertyChanged.
            Action.PropertyChanged += action_PropertyChanged;
        }

        void action_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwarding the raw name refreshes bindings to same-named properties here, such as
            // Type, Color1, Color2 and Duration.
            OnPropertyChanged(e.PropertyName);
            if (e.PropertyName == "Type")
            {
                OnPropertyChanged("IsMorph");
                OnPropertyChanged("IsPulse");
                OnPropertyChanged("IsColor");
                OnPropertyChanged("IsNormalAction");
                OnPropertyChanged("IsPlayPowerStatus");
            }
            // FillBrush and PulseBrush depend on both the type and the colors, so any of these
            // three names refreshes all four brushes.
            if (e.PropertyName == "Color1" || e.PropertyName == "Color2" || e.PropertyName == "Type")
            {
                OnPropertyChanged("FillBrush");
                OnPropertyChanged("PulseBrush");
                OnPropertyChanged("Color1Brush");
                OnPropertyChanged("Color2Brush");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
