/*
 * Edits either one lighting action's colors or a list of keypad bank colors through an embedded
 * color picker, showing exactly one of three panels at a time. SetData loads an action, keeps a
 * copy of it for Cancel and checks the matching radio button. SetKeypadData instead shows the bank
 * list and leaves the action null. Picker changes and radio checks go through
 * processSelectedColorChanged and processRadioButtonChecked, which write into the action, repaint
 * the buttons and raise DataChanged only in INTERNAL mode; for banks they raise KeypadColorChanged
 * and hide the other banks' colors from the picker. A sentinel's notification makes the bank list
 * be re-read on the dispatcher, unless the control is itself changing a bank color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using GarriVel.GalraLix.Tools;
using GarriVel.GalraLix.Tools.Controls;
using GarriVel.GalraLix.Editor.Classes;
using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;

using Action = GarriVel.GalraLix.Tools.Action;

namespace GarriVel.GalraLix.Editor.Controls
{
    public partial class ActionColorPickerControl :UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value stays at the default for Visibility, which is
        /// Visible, until a caller sets it.
        /// </summary>
        private static readonly DependencyProperty uiTextVisibilityProperty = DependencyProperty.Register("UITextVisibility", typeof(Visibility), typeof(ActionColorPickerControl));
        public Visibility UITextVisibility
        {
            get { return (Visibility)GetValue(uiTextVisibilityProperty); }
            set { SetValue(uiTextVisibilityProperty, value); }
        }

        #region Privates


        /// <summary>
        /// Chooses the layout: EXTERNAL stays open with OK and Cancel, while INTERNAL is narrow and
        /// expands on hover.
        /// </summary>
        WorkingMode mode;
        Action action;
        /// <summary>
        /// Snapshot of type, both colors and duration, taken in SetData and written back onto the
        /// live action by processCancelClick.
        /// </summary>
        Action backupAction;
        /// <summary>
        /// False while SetData and SetKeypadData check radio buttons, so the Checked handlers fired
        /// by that setup do not raise DataChanged.
        /// </summary>
        bool canLaunchEvents = false;
        Storyboard open;
        Storyboard close;
        /// <summary>
        /// Tracks which storyboard ran last, so openControl and closeControl never start the same
        /// one twice in a row.
        /// </summary>
        bool isOpened = false;
        /// <summary>
        /// Enables hover open and close, and is set only in setRadioButtonVisibility.
        /// </summary>
        bool applyAnimations = false;
        bool allowBlack;
        readonly ActionRadioButtonSetter colorSetter = new ActionRadioButtonSetter();
        ObservableCollection<BankData> banks;
        string model;

        /// <summary>
        /// The bank button last checked; the keypad branch of processSelectedColorChanged paints it
        /// and reads its BankData.
        /// </summary>
        RadioButton bankRadioButton;
        BankColorSentinel bankColorSentinel;
        /// <summary>
        /// Set while the control writes a bank color itself, so the sentinel notification does not
        /// re-read the list midway.
        /// </summary>
        bool doNotReadBankColorList = false;

        #endregion

        #region Public Properties

        public WorkingMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                // INTERNAL gives the left column 50 units and EXTERNAL gives it 347.
                gridLeftControls.Width = (mode == WorkingMode.INTERNAL) ? 50 : 347;
                buttonsSeparator.Visibility = (mode == WorkingMode.EXTERNAL) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public bool IsShowingKeypad { get; private set; }

        #endregion

        #region Events

        public event ActionDataChangedEventHandler DataChanged;
        public event ButtonPressedEventHandler ButtonPressed;
        /// <summary>
        /// Arguments are the bank name, the color text and whether the bank is first in the list.
        /// </summary>
        public event Action<string, string, bool> KeypadColorChanged;

        #endregion

        public ActionColorPickerControl()
        {
            InitializeComponent();
        }

        #region Public Methods

        public void RefreshLayout(string modelToShow)
        {
            model = modelToShow;
            dynamicColorPicker.RefreshLayout(modelToShow);

            ModelSettings settings = new ModelSettings(model);

            // Hidden rather than Collapsed, so the duration controls keep their space when the
            // model has no tempo support.
            rectangleDuration.Visibility = settings.SupportTempo ? Visibility.Visible : Visibility.Hidden;
            checkBoxDuration.Visibility = settings.SupportTempo ? Visibility.Visible : Visibility.Hidden;
        }

        #endregion

        #region Private Methods

        #region Inits

        /// <summary>
        /// Runs from the loaded handler and needs the XAML resources and named parts to exist.
        /// </summary>
        void init()
        {
            translate();
            initAnimations();

            dynamicColorPicker.SelectedColorChanged += selectedColorChanged;

            initBankColorSentinel();
        }

        void initBanks()
        {
            ModelSettings settings = new ModelSettings(model);

            // Models without keypad support keep banks as it was, which may be null; SetKeypadData
            // checks for that.
            if (!settings.SupportKeypad)
                return;

            readBankColorList();
        }

        void initBankColorSentinel()
        {
            // Subscribing only when the sentinel is first created keeps repeated Loaded events
            // from attaching the handler twice; Start is still called each time.
            if (bankColorSentinel == null)
            {
                bankColorSentinel = new BankColorSentinelClass();
                bankColorSentinel.BankColorChanged += bankColorSentinel_BankColorChanged;
            }

            bankColorSentinel.Start();
        }

        void readBankColorList()
        {
            banks = readBankFromRegistryColorList();
            // An empty read leaves the list box on its previous source, though banks now points to
            // the empty collection.
            if (banks.Count > 0)
            {
                listboxBanks.ItemsSource = banks;
            }
        }

        ObservableCollection<BankData> readBankFromRegistryColorList()
        {
            BankDataListReaderClass reader = new BankDataListReaderClass();
            return reader.Read();
        }

        /// <summary>
        /// When the list just read holds a bank, the first bank's colour is reported with an
        /// empty name and isFirstBank true.
        /// </summary>
        void readBankColorAndSelectLastBankSelected()
        {
            readAndSelectBank();

            // Uses the list just read, so after an empty read nothing is reported.
            if (banks.Count > 0)
                onKeypadColorChanged("", banks[0].Color.Color.ToString(), true);
        }

        void readAndSelectBank()
        {
            // Replacing ItemsSource resets the selection, so the index is saved first and put back
            // after the re-read.
            int lastBankSelected = listboxBanks.SelectedIndex;

            readBankColorList();

            listboxBanks.SelectedIndex = lastBankSelected;
        }

        #endregion

        #region Set Data

        public void SetKeypadData()
        {
            IsShowingKeypad = true;
            action = null;
            initBanks();
            setModeVisibility(null);

            if (banks != null && banks.Count > 0)
            {
                listboxBanks.SelectedIndex = 0;
            }

            // Left false until the next SetData, so bank checks in keypad view never raise
            // DataChanged.
            canLaunchEvents = false;
        }

        public void SetData(Action data, bool allowColor, bool allowMorph, bool allowPulse, bool isBlackAllowed, bool isChangeDurationAllowed)
        {
            if (data == null)
                return;

            IsShowingKeypad = false;
            // Cleared before any radio button is checked below and set again only after setup
            // ends.
            canLaunchEvents = false;

            // Id and the fourth argument are passed as 0; only type, colors and duration are
            // copied back on Cancel.
            backupAction = new Action(0, data.Type, data.Color1, data.Color2, 0, data.Duration);
            action = data;
            allowBlack = isBlackAllowed;

            setModeVisibility(data);
            dynamicColorPicker.SetData(data, allowBlack);

            // Checking a button here fires its Checked handler, which writes that button's type
            // back into action.Type; any type other than MORPH and PULSE lands on the color
            // button.
            if (action.Type != ActionEnum.POWERSTATES)
            {
                colorSetter.SetActionToRadiobutton(setRightRadioButton(), action);
            }
            else
            {
                colorSetter.SetActionToRadiobutton(radioButtonPluggedIn, radioButtonOnBattery, action);
                // Starts on the plugged-in state, so the picker first edits Color1.
                radioButtonPluggedIn.IsChecked = true;
            }

            setRadioButtonVisibility(allowColor, allowMorph, allowPulse);
            setDurationCheckboxStatus(isChangeDurationAllowed);

            canLaunchEvents = true;

            if (bankColorSentinel != null)
            {
                bankColorSentinel.Start();
            }
        }

        void setModeVisibility(Action data)
        {
            // Exactly one panel is visible: null data shows the keypad list, POWERSTATES shows the
            // power-state pair, and any other type shows the normal buttons.
            stackNormalActions.Visibility = (data == null || data.Type == ActionEnum.POWERSTATES) ? Visibility.Collapsed : Visibility.Visible;
            stackPPSActions.Visibility = (data != null && data.Type == ActionEnum.POWERSTATES) ? Visibility.Visible : Visibility.Collapsed;
            stackKeypadActions.Visibility = (data == null) ? Visibility.Visible : Visibility.Collapsed;
        }

        void setDurationCheckboxStatus(bool isChangeDurationAllowed)
        {
            // When duration editing is not allowed, EXTERNAL hides the grid but keeps its space,
            // while INTERNAL collapses it.
            gridAdvancedMode.Visibility = (isChangeDurationAllowed) ? Visibility.Visible : (mode == WorkingMode.EXTERNAL) ? Visibility.Hidden : Visibility.Collapsed;
            checkBoxDuration.IsChecked = (action.Duration == DurationEnum.TEMPO_MODE);
        }

        void setRadioButtonVisibility(bool allowColor, bool allowMorph, bool allowPulse)
        {
            radiobuttonColor.Visibility = (allowColor) ? Visibility.Visible : Visibility.Collapsed;
            radiobuttonMorph.Visibility = (allowMorph) ? Visibility.Visible : Visibility.Collapsed;
            radiobuttonPulse.Visibility = (allowPulse) ? Visibility.Visible : Visibility.Collapsed;

            // EXTERNAL is forced open and ignores hover; INTERNAL starts closed.
            if (mode == WorkingMode.EXTERNAL)
            {
                if (!isOpened)
                    openControl();

                applyAnimations = false;
                return;
            }

            if (isOpened)
                closeControl();

            // Hover expansion is only useful when there is more than one choice, or two power
            // states, to pick from. For example, with only Color visible the result is 1, which is
            // not more than 1, so the control stays closed.
            applyAnimations = countVisibleRadioButtons() > 1 || action.Type == ActionEnum.POWERSTATES;
        }

        RadioButton setRightRadioButton()
        {
            switch (action.Type)
            {
                case ActionEnum.MORPH:
                    radiobuttonMorph.IsChecked = true;
                    return radiobuttonMorph;

                case ActionEnum.PULSE:
                    radiobuttonPulse.IsChecked = true;
                    return radiobuttonPulse;

                default:
                    radiobuttonColor.IsChecked = true;
                    return radiobuttonColor;
            }
        }

        #endregion

        #region Helpers

        void translate()
        {
            radiobuttonColor.Content = Properties.Resources.Color;
            radiobuttonMorph.Content = Properties.Resources.Morph;
            radiobuttonPulse.Content = Properties.Resources.Pulse;
            checkBoxDuration.Content = Properties.Resources.ExtentDurationInfo;
            buttonOk.Content = Properties.Resources.Ok.ToUpper();
            buttonCancel.Content = Properties.Resources.Cancel.ToUpper();
            labelPluggedIn.Content = Properties.Resources.PluggedInInfo;
            labelOnBattery.Content = Properties.Resources.OnBatteryInfo;
        }

        void onActionDataChanged()
        {
            if (DataChanged != null)
                DataChanged(action);
        }

        void onKeypadColorChanged(string name, string color, bool isFirstBank)
        {
            if (KeypadColorChanged != null)
                KeypadColorChanged(name, color, isFirstBank);
        }

        void onButtonPressed(bool accepted)
        {
            if (ButtonPressed != null)
                ButtonPressed(accepted);
        }

        /// <summary>
        /// Resets every button to a neutral look, so only the newly painted choice shows its
        /// colors.
        /// </summary>
        void clearRadioButtonColors()
        {
            radiobuttonColor.Foreground = Brushes.Gray;
            radiobuttonMorph.Foreground = new LinearGradientBrush(Colors.Gray, Colors.WhiteSmoke, 0);
            radiobuttonPulse.Foreground = Brushes.Gray;
        }

        RadioButton getSelectedRadioButton()
        {
            // Panels are checked in the order power states, normal buttons, then the bank list,
            // matching the one panel setModeVisibility left visible.
            if (stackPPSActions.Visibility == Visibility.Visible)
            {
                return (radioButtonPluggedIn.IsChecked == true) ? radioButtonPluggedIn : radioButtonOnBattery;
            }

            if (stackNormalActions.Visibility == Visibility.Visible)
            {
                foreach (var child in stackNormalActions.Children)
                {
                    if (child is RadioButton && (child as RadioButton).IsChecked != null)
                    {
                        if ((child as RadioButton).IsChecked == true)
                            return (RadioButton)child;
                    }
                }

                // When no normal button reports checked, the color button is used.
                return radiobuttonColor;
            }

            int index = listboxBanks.SelectedIndex;
            // With no selection, index -1 falls back to the first bank's container.
            DependencyObject container = listboxBanks.ItemContainerGenerator.ContainerFromIndex((index == -1) ? 0 : index);
            return Utils.GetDescendantByName(container, "radiobuttonColor") as RadioButton;
        }

        int countVisibleRadioButtons()
        {
            if (stackNormalActions.Visibility == Visibility.Visible)
            {
                return countRadioButtonsInPanel(stackNormalActions);
            }

            if (stackPPSActions.Visibility == Visibility.Visible)
            {
                return countRadioButtonsInPanel(stackPPSActions);
            }

            // The keypad view counts banks, since each bank row holds one radio button.
            return listboxBanks.Items.Count;
        }

        int countRadioButtonsInPanel(Panel panel)
        {
            return panel.Children
                        .OfType<RadioButton>()
                        .Count(radio => radio.Visibility == Visibility.Visible);
        }

        #endregion

        #region Event Treaters

        void processSelectedColorChanged(Color primaryColor, Color secondaryColor)
        {
            if (action != null)
            {
                setColorToAction(primaryColor, secondaryColor);
            }

            // DataChanged is raised regardless of canLaunchEvents, but only in INTERNAL mode.
            if (mode == WorkingMode.INTERNAL && action != null)
            {
                onActionDataChanged();
            }

            // A null action means the keypad view, so the pick recolors the current bank.
            if (action == null)
            {
                doNotReadBankColorList = true;

                colorSetter.SetColorToRadiobutton(bankRadioButton, primaryColor);
                // Precondition: a bank radio button has been checked, since bankRadioButton is
                // only assigned in processRadioButtonChecked.
                onKeypadColorChanged(((BankData)bankRadioButton.DataContext).Name, primaryColor.ToString(), listboxBanks.SelectedIndex == 0);

                BankData bankData = (BankData)bankRadioButton.DataContext;
                bankData.Color = new SolidColorBrush(primaryColor);

                // Other banks are matched by name, so banks sharing this bank's name are not
                // excluded. WPF Color.ToString gives "#AARRGGBB", so "#FF112233" becomes
                // "FF112233".
                List<string> colorsToExclude = banks.Where(bank => bank.Name != bankData.Name)
                                                    .Select(bank => bank.Color.Color.ToString().Replace("#", ""))
                                                    .ToList();
                filterColors(colorsToExclude, primaryColor);

                doNotReadBankColorList = false;
            }
            else
            {
                if (action.Type != ActionEnum.POWERSTATES)
                {
                    colorSetter.SetActionToRadiobutton(getSelectedRadioButton(), action);
                }
                else
                {
                    colorSetter.SetActionToRadiobutton(radioButtonPluggedIn, radioButtonOnBattery, action);
                }
            }
        }

        /// <summary>
        /// For non-power actions, Color2 keeps the secondary pick only for MORPH and is black
        /// otherwise. For POWERSTATES, the checked state decides which of the two colors is
        /// written.
        /// </summary>
        void setColorToAction(Color primaryColor, Color secondaryColor)
        {
            if (action.Type != ActionEnum.POWERSTATES)
            {
                action.Color1 = primaryColor;
                action.Color2 = (action.Type == ActionEnum.MORPH) ? secondaryColor : Colors.Black;
            }
            else
            {
                if (radioButtonPluggedIn.IsChecked == true)
                    action.Color1 = primaryColor;
                else
                    action.Color2 = secondaryColor;
            }
        }

        void processRadioButtonChecked(RadioButton radiobutton, ActionEnum actionType)
        {
            // Null in the keypad view, where only the BANK case below does work.
            if (action != null)
                action.Type = actionType;

            switch (actionType)
            {
                case ActionEnum.MORPH:
                case ActionEnum.PULSE:
                case ActionEnum.COLOR:

                    if (action != null)
                    {
                        // The picker's current colors carry over into the newly chosen type before
                        // the picker is reloaded for that type.
                        setColorToAction(dynamicColorPicker.PrimaryColor, dynamicColorPicker.SecondaryColor);
                        dynamicColorPicker.SetData(action, allowBlack);

                        clearRadioButtonColors();
                        colorSetter.SetActionToRadiobutton(radiobutton, action);
                    }

                    break;

                case ActionEnum.POWERSTATES:

                    if (action != null)
                    {
                        // Both picker colors get the chosen state's color, so setColorToAction
                        // reads the right value whether it takes primary or secondary.
                        dynamicColorPicker.PrimaryColor = (radioButtonPluggedIn.IsChecked == true)
                                                            ? action.Color1
                                                            : action.Color2;

                        dynamicColorPicker.SecondaryColor = (radioButtonPluggedIn.IsChecked == true)
                                                            ? action.Color1
                                                            : action.Color2;
                    }

                    break;

                case ActionEnum.BANK:
                    {
                            bankRadioButton = radiobutton;

                            BankData bankData = (BankData)radiobutton.DataContext;

                            // Keeps the list box selection in step with the checked bank, which
                            // getSelectedRadioButton and the first-bank flag rely on.
                            listboxBanks.SelectedIndex = banks.IndexOf(bankData);

                            // Here other banks are matched by reference, unlike the name match in
                            // processSelectedColorChanged.
                            List<string> colorsToExclude = banks.Where(bank => !ReferenceEquals(bank, bankData))
                                                                .Select(bank => bank.Color.Color.ToString().Replace("#", ""))
                                                                .ToList();
                            filterColors(colorsToExclude, bankData.Color.Color);
                    }

                    break;
            }

            // EXTERNAL reports through ButtonPressed instead, and setup checks are suppressed by
            // canLaunchEvents.
            if (!canLaunchEvents || mode == WorkingMode.EXTERNAL)
                return;

            onActionDataChanged();
        }

        #endregion

        #region Animations

        void initAnimations()
        {
            open = (Storyboard)this.FindResource("openControl");
            close = (Storyboard)this.FindResource("closeControl");

            preparePPSAnimations();
        }

        void preparePPSAnimations()
        {
            preparePPSAnimation("ACCharging");
            preparePPSAnimation("Sleep");
            preparePPSAnimation("LowBattery");
        }

        /// <summary>
        /// Loops forever at double speed. The storyboard is started non-controllable, so this
        /// control does not stop or pause it later.
        /// </summary>
        void preparePPSAnimation(string name)
        {
            Storyboard animation = (Storyboard)this.FindResource(name);
            animation.RepeatBehavior = RepeatBehavior.Forever;
            animation.SpeedRatio = 2;
            animation.Begin(this, false);
        }

        /// <summary>
        /// Stopping the opposite storyboard first avoids two running at once. Starting with
        /// isControllable true is what lets a later Stop(this) halt it.
        /// </summary>
        void startAnimation(Storyboard start, Storyboard stop)
        {
            if (stop != null)
            {
                stop.Stop(this);
            }

            if (start != null)
            {
                start.Begin(this, HandoffBehavior.Compose, true);
            }
        }

        #endregion

        #region Control Helpers

        public void SetTitle(string title)
        {
            labelCaption.Content = title;
        }

        /// <summary>
        /// Restores onto the same object, so callers holding this action see the old values again.
        /// The keypad view has no action to restore.
        /// </summary>
        void processCancelClick()
        {
            // Restores onto the same object, so callers holding this action see the old values
            // again. The keypad view has no action to restore.
            if (action != null)
            {
                action.Type = backupAction.Type;
                action.Color1 = backupAction.Color1;
                action.Color2 = backupAction.Color2;
                action.Duration = backupAction.Duration;
            }

            onButtonPressed(false);
            Visibility = Visibility.Hidden;
        }

        public void CloseIfOpen()
        {
            // Only a visible EXTERNAL picker is dismissed, and that is treated as Cancel, so edits
            // are rolled back.
            if (mode == WorkingMode.EXTERNAL && this.Visibility == Visibility.Visible)
                processCancelClick();
        }

        void openControl()
        {
            if (isOpened)
                return;

            startAnimation(open, close);
            isOpened = true;
        }

        void closeControl()
        {
            if (!isOpened)
                return;

            startAnimation(close, open);
            isOpened = false;
        }

        /// <summary>
        /// The sentinel is stopped here and restarted by SetData, which calls Start when a sentinel
        /// exists.
        /// </summary>
        public void CleanLayout(string modelToShow)
        {
            if (bankColorSentinel != null)
            {
                bankColorSentinel.Stop();
            }

            closeControl();
            dynamicColorPicker.CleanLayout();
            RefreshLayout(modelToShow);
        }

        /// <summary>
        /// The picker is rebuilt without the excluded colors, then the given color is selected
        /// through a temporary COLOR action with a black secondary; the local action hides the
        /// field, which is left untouched.
        /// </summary>
        void filterColors(List<string> colorsToExclude, Color colorToSelect)
        {
            dynamicColorPicker.RefreshLayout(model, colorsToExclude);
            Action action = new Action(0, ActionEnum.COLOR, colorToSelect, Colors.Black, 100, DurationEnum.NORMAL);
            dynamicColorPicker.SetData(action, true);
        }

        public void RemoveColorFilter()
        {
            // An empty exclusion list restores every color to the picker.
            dynamicColorPicker.RefreshLayout(model, new List<string>());
        }

        #endregion

        #endregion

        #region Event Handlers

        void selectedColorChanged(Color primaryColor, Color secondaryColor)
        {
            processSelectedColorChanged(primaryColor, secondaryColor);
        }

        void loaded(object sender, RoutedEventArgs e)
        {
            init();
        }

        void radiobuttonColor_Checked(object sender, RoutedEventArgs e)
        {
            processRadioButtonChecked(radiobuttonColor, ActionEnum.COLOR);
        }

        void radiobuttonMorph_Checked(object sender, RoutedEventArgs e)
        {
            processRadioButtonChecked(radiobuttonMorph, ActionEnum.MORPH);
        }

        void radiobuttonPulse_Checked(object sender, RoutedEventArgs e)
        {
            processRadioButtonChecked(radiobuttonPulse, ActionEnum.PULSE);
        }

        void radioButtonPowerStates_Checked(object sender, RoutedEventArgs e)
        {
            processRadioButtonChecked((RadioButton)sender, ActionEnum.POWERSTATES);
        }

        void radiobuttonBankColor_Checked(object sender, RoutedEventArgs e)
        {
            processRadioButtonChecked((RadioButton)sender, ActionEnum.BANK);
        }

        void mouseEnter(object sender, MouseEventArgs e)
        {
            if (!applyAnimations)
                return;

            openControl();
        }

        void mouseLeave(object sender, MouseEventArgs e)
        {
            if (!applyAnimations)
                return;

            closeControl();
        }

        void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            // Unlike Cancel, the edited values are kept on the action.
            onButtonPressed(true);
            Visibility = Visibility.Hidden;
            closeControl();
        }

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            processCancelClick();
            closeControl();
        }

        void checkBoxDuration_Checked(object sender, RoutedEventArgs e)
        {
            // Runs on action without a null check; the duration grid is set up only by SetData,
            // where action is set.
            action.Duration = DurationEnum.TEMPO_MODE;
        }

        void checkBoxDuration_Unchecked(object sender, RoutedEventArgs e)
        {
            action.Duration = DurationEnum.NORMAL;
        }

        void bankColorSentinel_BankColorChanged()
        {
            if (doNotReadBankColorList)
                return;

            // BeginInvoke queues the re-read on the control's dispatcher, so the list box and
            // banks are updated there after this handler returns.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(readBankColorAndSelectLastBankSelected));
        }

        #endregion

    }//END CLASS DEFINITION ActionColorPickerControl
}
