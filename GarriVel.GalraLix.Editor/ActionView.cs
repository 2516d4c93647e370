/*
 * Read-only, change-notifying view of one lighting action for binding: its kind flags, its type,
 * both colors as text and as brushes, and its duration.
 */
using GarriVel.GalraLix.Tools;
using System.ComponentModel;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor
{
    public interface ActionView : INotifyPropertyChanged
    {
        Action Action { get; }
        bool IsMorph { get; }
        bool IsPulse { get; }
        bool IsColor { get; }
        bool IsNormalAction { get; }
        bool IsPlayPowerStatus { get; }

        string Type { get; }
        string Color1 { get; }
        string Color2 { get; }

        Brush PulseBrush { get; }
        Brush FillBrush { get; }
        Brush Color1Brush { get; }
        Brush Color2Brush { get; }
        int Duration { get; }
    }
}
