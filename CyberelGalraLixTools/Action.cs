using System.ComponentModel;
using MediaColor = System.Windows.Media.Color;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>
    /// One step of a zone: a colour, a morph from Color1 to Color2, a pulse or the power states.
    /// Colours are kept as ARGB numbers; the Color1/Color2 members are the editor's (WPF) view of
    /// them, the Argb members serve programs without WPF.
    /// </summary>
    public partial class Action : INotifyPropertyChanged
    {
        private ActionEnum type;
        private uint color1;
        private uint color2;
        private int tempo;
        private DurationEnum duration;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ID { get; set; }

        public ActionEnum Type
        {
            get { return type; }
            set { if (type != value) { type = value; onPropertyChanged("Type"); } }
        }

        public uint Color1Argb
        {
            get { return color1; }
            set { if (color1 != value) { color1 = value; onPropertyChanged("Color1"); } }
        }

        public uint Color2Argb
        {
            get { return color2; }
            set { if (color2 != value) { color2 = value; onPropertyChanged("Color2"); } }
        }

        public MediaColor Color1
        {
            get { return toColor(color1); }
            set { Color1Argb = toArgb(value); }
        }

        public MediaColor Color2
        {
            get { return toColor(color2); }
            set { Color2Argb = toArgb(value); }
        }

        public int Tempo
        {
            get { return tempo; }
            set { if (tempo != value) { tempo = value; onPropertyChanged("Tempo"); } }
        }

        public DurationEnum Duration
        {
            get { return duration; }
            set { if (duration != value) { duration = value; onPropertyChanged("Duration"); } }
        }

        public Action(int id, ActionEnum type, uint color1, uint color2, int tempo, DurationEnum duration)
        {
            ID = id;
            this.type = type;
            this.color1 = color1;
            this.color2 = color2;
            this.tempo = tempo;
            this.duration = duration;
        }

        public Action(int id, ActionEnum type, MediaColor color1, MediaColor color2, int tempo, DurationEnum duration)
            : this(id, type, toArgb(color1), toArgb(color2), tempo, duration)
        {
        }

        public Action Duplicate()
        {
            return new Action(ID, type, color1, color2, tempo, duration);
        }

        public void SetData(ActionEnum type, MediaColor color1, MediaColor color2, int tempo, DurationEnum duration)
        {
            SetData(type, toArgb(color1), toArgb(color2), tempo, duration);
        }

        public void SetData(ActionEnum type, uint color1, uint color2, int tempo, DurationEnum duration)
        {
            Type = type;
            Color1Argb = color1;
            Color2Argb = color2;
            Tempo = tempo;
            Duration = duration;
        }

        private static MediaColor toColor(uint argb)
        {
            return MediaColor.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        private static uint toArgb(MediaColor color)
        {
            return (uint)color.A << 24 | (uint)color.R << 16 | (uint)color.G << 8 | color.B;
        }

        private void onPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
