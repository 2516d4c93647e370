/*
 * Shows live preview data for a device at a tempo; disposable.
 */
using GarriVel.GalraLix.Editor.Classes;
using System.Collections.Generic;

namespace GarriVel.GalraLix.Editor
{
    public interface RealTimePreviewManager : System.IDisposable
    {
        void Show(string device, List<PreviewData> list, int tempo);
    }
}
