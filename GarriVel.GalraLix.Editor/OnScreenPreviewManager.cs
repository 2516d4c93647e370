/*
 * Plays one visualization as an on-screen preview at a set tempo. IsBusy shows a preview is
 * running, and PreviewDone reports its end.
 */
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor
{
    public interface OnScreenPreviewManager
    {
        event PreviewDoneEventHandler PreviewDone;

        bool IsBusy { get; }

        void AbortPreview();
        void PlayPreview(Visualization visualizationToPlay);
        void SetTempo(int tempo);
    }
}
