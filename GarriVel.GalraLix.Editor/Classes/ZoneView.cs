using System.ComponentModel;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes
{
    /// <summary>
    /// A zone as the basic-mode zone list shows it: the zone and whether it is selected.
    /// </summary>
    public class ZoneView : INotifyPropertyChanged
    {
        private bool selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public Zone Zone { get; private set; }

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                {
                    return;
                }
                selected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                }
            }
        }

        public ZoneView(Zone zone)
        {
            Zone = zone;
        }
    }
}
