/*
 * Plays a visualization on the LED map by repainting every zone on each tick of a dispatcher
 * timer, while a background worker only keeps the preview "busy" by blocking on a wait handle.
 * PlayPreview starts the worker, and the worker starts the timer. Each tick advances the shared
 * iteration counter. The preview ends when every zone reports it is over or when AbortPreview is
 * called; either way the wait handle is released. When the worker completes, the state is reset
 * and the preview either restarts (playAgain) or PreviewDone is raised.
 */
namespace GarriVel.GalraLix.Editor.Classes.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows.Threading;
    using GarriVel.GalraLix.Editor.Controls;
    using GarriVel.GalraLix.Tools;
    using LightFXConfigurator.Classes.Data;

    public class OnScreenPreviewManagerClass : OnScreenPreviewManager
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Holds the worker thread inside DoWork for the whole preview; only AbortPreview sets it,
        /// which lets the worker complete.
        /// </summary>
        private readonly AutoResetEvent waitForPreviewEnd = new AutoResetEvent(false);
        private readonly ZoneLedMapControl control;
        private readonly DispatcherTimer timer;
        /// <summary>
        /// Frame index passed to each zone; it is reset to 0 only when the worker completes, so
        /// swapping visualizations mid-run keeps the count going.
        /// </summary>
        private int iteration;
        private Visualization visualization;
        private PreviewDoneEventHandler previewDone;
        private bool abort;
        /// <summary>
        /// Set when a new preview is requested while the current one is aborting, so that it starts
        /// after the worker completes instead of being lost.
        /// </summary>
        private bool playAgain;

        public event PreviewDoneEventHandler PreviewDone
        {
            add { previewDone = (PreviewDoneEventHandler)System.Delegate.Combine(previewDone, value); }
            remove { previewDone = (PreviewDoneEventHandler)System.Delegate.Remove(previewDone, value); }
        }

        public bool IsBusy
        {
            get { return this.worker.IsBusy; }
        }

        public OnScreenPreviewManagerClass(ZoneLedMapControl control, int interval)
        {
            this.control = control;

            this.timer = new DispatcherTimer(
                new TimeSpan(0, 0, 0, 0, interval), DispatcherPriority.Normal, this.TimerCallback, this.control.Dispatcher);
            // This DispatcherTimer constructor overload starts the timer immediately, so it is
            // stopped here until a preview actually begins.
            this.timer.Stop();

            this.worker.DoWork += this.workerDoWork;
            this.worker.RunWorkerCompleted += this.workerRunWorkerCompleted;
        }

        public void SetTempo(int interval)
        {
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, interval);
        }

        /// <summary>
        /// If a preview is already running, only the visualization is swapped and the running
        /// preview continues from the current iteration with the new zones. If it is ending
        /// (aborted or over), the new one starts once the worker has completed.
        /// </summary>
        public void PlayPreview(Visualization visualizationToPlay)
        {
            this.visualization = visualizationToPlay;

            if (!this.worker.IsBusy)
            {
                this.worker.RunWorkerAsync();
            }
            else if (this.abort)
            {
                // The worker is still busy but is about to complete, and RunWorkerAsync would
                // throw now; workerRunWorkerCompleted restarts it instead.
                this.playAgain = true;
            }
        }

        public void AbortPreview()
        {
            // Setting abort first makes an in-progress tick stop painting further zones, because
            // of the TakeWhile check.
            this.abort = true;
            this.timer.Stop();
            this.waitForPreviewEnd.Set();
        }

        private void workerDoWork(object sender, DoWorkEventArgs e)
        {
            // Clears any Set left over from an earlier abort; otherwise WaitOne would return at
            // once and end the preview immediately.
            this.waitForPreviewEnd.Reset();
            this.timer.Start();
            this.waitForPreviewEnd.WaitOne();
        }

        private void workerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Both fields are reset before a possible restart, so a replay starts from frame 0
            // without a stale abort flag.
            this.abort = false;
            this.iteration = 0;
            if (this.playAgain)
            {
                this.playAgain = false;
                this.worker.RunWorkerAsync();
                return;
            }
            this.onPreviewDone();
        }

        private void onPreviewDone()
        {
            if (this.previewDone != null)
            {
                this.previewDone();
            }
        }

        public void TimerCallback(object sender, EventArgs e)
        {
            // Starts true and is ANDed with each zone's result. For zones A (over) and B (not
            // over) it ends false; a visualization with no zones ends on the first tick.
            bool allZonesDone = true;
            foreach (
                var zone in
                    this.visualization.Zones.TakeWhile(zone => !this.abort))
            {
                bool isZoneOver;
                var color = zone.GetColorForIteration(this.iteration, out isZoneOver);
                this.control.PaintZone(this.visualization, zone.Name, color);
                allZonesDone &= isZoneOver;
            }
            this.iteration++;
            if (allZonesDone)
            {
                // The timer stops and the wait handle is released, so the worker completes and
                // PreviewDone follows unless a replay is pending.
                this.AbortPreview();
            }
        }
    }
}
