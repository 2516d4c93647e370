/*
 * Shows a modal TempoWindow seeded with the current tempo and returns the edited tempo only when
 * the dialog is confirmed; otherwise the given tempo comes back.
 */
using GarriVel.GalraLix.Editor.Xaml;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
    public class TempoPresenterClass : TempoPresenter
    {
        public int GetNewTempoValue(ModelSettings modelSettings, int tempo)
        {
            var tempoWindow = new TempoWindow(modelSettings)
            {
                Tempo = tempo
            };

            var result = tempoWindow.ShowDialog();

            // ShowDialog yields null or false when cancelled; in that case, as with an unchanged
            // value, the input tempo is returned.
            return result.HasValue && result.Value && tempo != tempoWindow.Tempo ? tempoWindow.Tempo : tempo;
        }
    }
}
