/*
 * Wraps an ActionColorPickerControl behind the ActionColorWheelPresenter type. Every method and
 * property forwards straight to the control. The control's DataChanged and KeypadColorChanged
 * events are raised again as this class's DataModified and KeypadColorChanged. The constructor
 * subscribes to the control's events and the code never unsubscribes, so the control keeps this
 * presenter reachable.
 */
using System;

using System.Windows;

using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Editor.Controls;
using Action = GarriVel.GalraLix.Tools.Action;

namespace GarriVel.GalraLix.Editor.Classes.Presenters
{
	public class ActionColorWheelPresenterClass : ActionColorWheelPresenter
	{
		public ActionColorWheelPresenterClass(ActionColorPickerControl actionColorControl)
		{
			this.control = actionColorControl;
            // These subscriptions link the control's changes to this presenter's events; without
            // them, DataModified and KeypadColorChanged listeners would never be called.
            this.control.DataChanged += dataChanged;
            this.control.KeypadColorChanged += keypadColorChanged;
		}

        public void RefreshLayout(string model)
        {
            this.control.RefreshLayout(model);
        }

		public void RemoveColorFilter()
		{
			this.control.RemoveColorFilter();
		}

		public void CloseIfOpen()
		{
            this.control.CloseIfOpen();
		}

        public void CleanLayout(string model)
        {
            this.control.CleanLayout(model);
        }

		public void SetData(Action data, bool isColorAllowed, bool isMorphAllowed, bool isPulseAllowed, bool isBlackAllowed, bool isChangeDurationAllowed)
		{
			this.control.SetData(data, isColorAllowed, isMorphAllowed,  isPulseAllowed, isBlackAllowed, isChangeDurationAllowed);
		}

        public void SetKeypadData()
        {
            this.control.SetKeypadData();
        }

		public bool IsShowingKeypad
		{
			get { return this.control.IsShowingKeypad; }
		}

 		public bool IsEnabled
		{
			get { return this.control.IsEnabled; }
			set { this.control.IsEnabled = value; }
		}
 		public Visibility Visibility
		{
			get { return this.control.Visibility; }
			set { this.control.Visibility = value; }
		}

		public WorkingMode Mode
		{
			get { return this.control.Mode; }
			set { this.control.Mode = value; }
		}

		#region Fields
		private readonly ActionColorPickerControl control;
		#endregion

        #region Events
        public event Action<Action> DataModified;

        /// <summary>
        /// The event is raised only when something has subscribed, because invoking a null delegate
        /// would throw.
        /// </summary>
        private void dataChanged(Action action)
        {

            if (this.DataModified != null)
                this.DataModified(action);
        }

        public event Action<string, string, bool> KeypadColorChanged;

        /// <summary>
        /// Passes the bank, the color and the first-bank flag through in the same order they
        /// arrived.
        /// </summary>
        private void keypadColorChanged(string bank, string color, bool isFirstBank)
        {
            if (this.KeypadColorChanged != null)
                this.KeypadColorChanged(bank, color, isFirstBank);
        }
		#endregion
	}
}
