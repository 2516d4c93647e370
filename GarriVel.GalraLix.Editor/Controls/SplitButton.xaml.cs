/*
 * Backs a split button: a main button runs the default option, and a drop-down lists the other
 * options. Setting Options resets DefaultOptionIndex to 0, or to -1 for a null or empty list, and
 * redraws the caption and drop-down. Changing DefaultOptionIndex redraws them through its own
 * callback. Clicks on the main button, and on any element whose DataContext is an option, are
 * reported through Click with that option's caption.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace GarriVel.GalraLix.Editor.Controls
{
    public partial class SplitButton
    {
        #region Dependency properties

        public List<OptionIsEnabled> Options
        {
            get { return (List<OptionIsEnabled>)GetValue(optionsProperty); }
            set { SetValue(optionsProperty, value); }
        }

        public int DefaultOptionIndex
        {
            get { return (int)GetValue(defaultOptionIndexProperty); }
            set { SetValue(defaultOptionIndexProperty, value); }
        }

        private static readonly DependencyProperty optionsProperty = DependencyProperty.Register("Options", typeof(List<OptionIsEnabled>), typeof(SplitButton), new PropertyMetadata(null, optionsValueChanged));
        private static readonly DependencyProperty defaultOptionIndexProperty = DependencyProperty.Register("DefaultOptionIndex", typeof(int), typeof(SplitButton), new PropertyMetadata(-1, indexValueChanged));

        #endregion

        public event Action<string> Click;

        public SplitButton()
        {
            InitializeComponent();
        }

        #region Methods

        public void SetOptionIsEnabledState(string option, bool isEnabled)
        {
            // Captions are compared case-insensitively by lowering both strings, the first match
            // wins, and an unknown caption is ignored.
            OptionIsEnabled oie = Options.Find(delegate(OptionIsEnabled x) { return x.Option.ToLower() == option.ToLower(); });
            if (oie == null)
                return;

            oie.IsEnabled = isEnabled;
            // The main button's enabled state follows the option only while that option is the
            // current default.
            if (oie == this.Options[DefaultOptionIndex])
                buttonDefaultAction.IsEnabled = isEnabled;
        }

        #endregion

        #region Helper methods

        private void createMenuOptions()
        {
            if (Options == null || Options.Count == 0)
            {
                // When the index actually changes to -1, its callback clears the caption and the
                // drop-down.
                DefaultOptionIndex = -1;
                return;
            }

            // Every new non-empty list makes its first option the default; the list is shown
            // again even when the index was 0 already and no change callback runs.
            DefaultOptionIndex = 0;
            selectOptionAsDefault(0);
        }

        private void selectOptionAsDefault(int index)
        {
            // Options are compared by reference. For example, with A, B, C and index 1, the
            // drop-down shows A and C and the button shows B. The Where query is lazy, so it reads
            // Options each time it is enumerated.
            comboOptions.ItemsSource = (index == -1) ? null : Options.Where(x => x != Options[index]);
            buttonDefaultAction.Content = (Options == null || index == -1) ? "" : Options[index].Option;
        }

        private void onClick(string option)
        {
            if (Click != null)
                Click(option);
        }

        private void processDropDownClick()
        {
            // Toggling lets a second click on the arrow close the open list.
            comboOptions.IsDropDownOpen = !comboOptions.IsDropDownOpen;
        }

        #endregion

        #region Event/Delegate Handlers

        private static void optionsValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SplitButton)d).createMenuOptions();
        }

        private static void indexValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SplitButton)d).selectOptionAsDefault((((SplitButton)d).Options == null) ? -1 : (int)e.NewValue);
        }

        private void buttonDefaultAction_Click(object sender, RoutedEventArgs e)
        {
            // An index of -1 means there are no options, so the click is ignored.
            if (DefaultOptionIndex != -1)
                onClick(Options[DefaultOptionIndex].Option);
        }

        private void buttonDropDown_Click(object sender, RoutedEventArgs e)
        {
            processDropDownClick();
        }

        private void buttonCaption_Click(object sender, RoutedEventArgs e)
        {
            // Elements whose DataContext is not an option are skipped.
            OptionIsEnabled option = ((FrameworkElement)sender).DataContext as OptionIsEnabled;
            if (option == null)
                return;

            onClick(option.Option);
        }

        #endregion
    }
}
