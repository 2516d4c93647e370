namespace GarriVel.Tools.Classes.Presenters
{
    /// <summary>
    /// Shows the progress of a long job: caption and range, current value, then hides.
    /// </summary>
    public interface ProgressBarPresenter
    {
        void ShowProgressBar(string text, int minimum, int maximum);
        void SetValue(int value);
        void CloseProgressBar();
    }
}
