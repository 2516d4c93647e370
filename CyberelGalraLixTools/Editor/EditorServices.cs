using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using MediaColor = System.Windows.Media.Color;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>Lets the UI thread handle what is waiting while a caller loops (a modal wait without a window).</summary>
    public class DoEventsService
    {
        public void Do()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
    }

    /// <summary>Shows an action's colours on the radio buttons of the colour picker.</summary>
    public class ActionRadioButtonSetter
    {
        public void SetActionToRadiobutton(RadioButton radioButton, Action action)
        {
            radioButton.Foreground = action.Type == ActionEnum.Morph
                ? (Brush)new LinearGradientBrush(action.Color1, action.Color2, 0)
                : new SolidColorBrush(action.Color1);
        }

        /// <summary>Power states: plugged in shows Color1, on battery Color2.</summary>
        public void SetActionToRadiobutton(RadioButton pluggedIn, RadioButton onBattery, Action action)
        {
            SetColorToRadiobutton(pluggedIn, action.Color1);
            SetColorToRadiobutton(onBattery, action.Color2);
        }

        public void SetColorToRadiobutton(RadioButton radioButton, MediaColor color)
        {
            radioButton.Foreground = new SolidColorBrush(color);
        }
    }

    /// <summary>Copies an action to the clipboard and reads one back.</summary>
    public interface ClipboardHelper
    {
        void CopyAction(Action action);

        /// <summary>The action on the clipboard with the given tempo; an Ignore action when the clipboard holds none.</summary>
        Action GetAction(int tempo);
    }

    /// <summary>Starts a program or tells whether it runs (by its process name).</summary>
    public interface ProgramsOperations
    {
        string ProgramNameInTaskManager { get; set; }
        string FullPathProgramName { get; set; }

        bool IsProgramRunning();
        void RunProgram();
    }
}

namespace GarriVel.GalraLix.Tools.Classes
{
    /// <summary>The clipboard holds an action as text: "GalraLixAction:type;color1;color2;duration" (colours "#AARRGGBB").</summary>
    public class ClipboardHelperClass : ClipboardHelper
    {
        private const string PREFIX = "GalraLixAction:";

        public void CopyAction(Action action)
        {
            Clipboard.SetText(string.Format("{0}{1};{2};{3};{4}", PREFIX, (int)action.Type,
                                            Utils.ToArgbString(action.Color1Argb), Utils.ToArgbString(action.Color2Argb), (int)action.Duration));
        }

        public Action GetAction(int tempo)
        {
            string text = Clipboard.ContainsText() ? Clipboard.GetText() : "";
            string[] parts = text.StartsWith(PREFIX) ? text.Substring(PREFIX.Length).Split(';') : new string[0];
            int type, duration;
            if (parts.Length != 4 || !int.TryParse(parts[0], out type) || !int.TryParse(parts[3], out duration))
            {
                return new Action(-1, ActionEnum.Ignore, 0u, 0u, tempo, DurationEnum.Normal);
            }
            return new Action(-1, (ActionEnum)type, Utils.ParseArgb(parts[1]), Utils.ParseArgb(parts[2]), tempo, (DurationEnum)duration);
        }
    }

    /// <summary>A program found by its process name and started from its full path.</summary>
    public class ProgramsOperationsClass : ProgramsOperations
    {
        public string ProgramNameInTaskManager { get; set; }
        public string FullPathProgramName { get; set; }

        public bool IsProgramRunning()
        {
            return Process.GetProcessesByName(ProgramNameInTaskManager).Any();
        }

        /// <summary>Starts the program unless it runs already or its file is missing.</summary>
        public void RunProgram()
        {
            if (IsProgramRunning() || !File.Exists(FullPathProgramName))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(FullPathProgramName) { WorkingDirectory = Path.GetDirectoryName(FullPathProgramName) });
        }
    }
}
