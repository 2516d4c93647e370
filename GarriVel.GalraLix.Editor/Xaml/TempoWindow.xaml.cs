/*
 * Modal dialog that lets the user pick a tempo with a slider limited to the range in the supplied
 * ModelSettings. Tempo clamps the values it is given to that range, and every slider change is
 * rounded to a multiple of the slider's SmallChange. OK and Cancel report the choice through
 * DialogResult.
 */
namespace GarriVel.GalraLix.Editor.Xaml
{
    #region USINGS
    using GarriVel.GalraLix.Editor.Properties;
    using GarriVel.GalraLix.Tools;
    using GarriVel.Tools;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Forms;
    using System.Windows.Interop;
    #endregion

    /// <summary>
    /// Logique d'interaction pour TempoWindow.xaml
    /// </summary>
    public partial class TempoWindow : FXWindow
    {
        #region FIELDS

        /// <summary>
        /// Provides MinimumTempo and MaximumTempo for both the slider range and the clamping in the
        /// Tempo setter.
        /// </summary>
        private readonly ModelSettings modelSettings;

        public int Tempo
        {
            // The slider holds a double; the cast truncates it toward zero.
            get { return (int)sliderTempo.Value; }
            set
            {
                var val = value;

                // Example: with a range of 10 to 200, setting 250 stores 200 and setting 5 stores
                // 10.
                if (val < modelSettings.MinimumTempo)
                {
                    val = modelSettings.MinimumTempo;
                }
                else if (val > modelSettings.MaximumTempo)
                {
                    val = modelSettings.MaximumTempo;
                }

                // Assigning Value raises ValueChanged, so the clamped value is then snapped to a
                // multiple of SmallChange as well.
                sliderTempo.Value = val;
            }
        }
        #endregion

        #region CONSTRUCTOR

        public TempoWindow(ModelSettings settings)
        {
            InitializeComponent();

            this.modelSettings = settings;

            // Set after InitializeComponent, so these values replace any range given in the XAML.
            sliderTempo.Minimum = this.modelSettings.MinimumTempo;
            sliderTempo.Maximum = this.modelSettings.MaximumTempo;
        }
        #endregion

        #region OVERRIDES
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // allow click and drag anywhere in the window to move it
            this.DragMove();
        }

        protected override void SetCorrectLanguage()
        {
            // Title and button captions are shown in upper case, while labels keep the resource
            // casing.
            this.Title = Properties.Resources.ThemeTempo.ToUpper();
            this.labelTempo.Content = Properties.Resources.ThemeTempo;
            this.labelSlow.Content = Properties.Resources.Slow;
            this.labelFast.Content = Properties.Resources.Fast;
            this.buttonOk.Content = Properties.Resources.Ok.ToUpper();
            this.buttonCancel.Content = Properties.Resources.Cancel.ToUpper();
        }
        #endregion

        #region EVENT HANDLERS

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller to ignore the slider value.
            DialogResult = false;
            Close();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void sliderTempo_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Snap to multiples of SmallChange
            var value = (int)Math.Round(sliderTempo.Value / sliderTempo.SmallChange);
            // Writing Value raises ValueChanged again, but the value is already a multiple, so the
            // second pass changes nothing and the recursion stops.
            sliderTempo.Value = value * sliderTempo.SmallChange;
        }
        #endregion
    }
}
