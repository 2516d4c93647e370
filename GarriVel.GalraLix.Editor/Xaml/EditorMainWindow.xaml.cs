/*
 * Main editor window. It takes its title from a presenter and hosts mainControl. Once loaded, it
 * hooks the Win32 message loop so that system suspend and automatic resume reach the control as S3
 * mode on and off. Closing asks the control for permission unless the control itself asked to
 * close, then removes the hook and shuts the application down.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using GarriVel.GalraLix.Editor.Classes.ObjectFactories;
using GarriVel.GalraLix.Editor.Classes.Presenters;
using GarriVel.CC_PlugIn;

namespace GarriVel.GalraLix.Editor.Xaml
{
    /// <summary>
    /// Interaction logic for EditorMainWindow.xaml
    /// </summary>
    public partial class EditorMainWindow : Window, EditorMainWindowView
    {
        /// <summary>
        /// Win32 power broadcast message and two of its wParam codes; other codes are ignored.
        /// </summary>
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMSUSPEND = 0x0004;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;

        private EditorMainWindowPresenterClass presenter { get; set; }
        /// <summary>
        /// True when the hosted control requested the close, so windowClosing does not ask it
        /// again.
        /// </summary>
        private bool isControlRequest = false;
        private IntPtr handle = IntPtr.Zero;
        /// <summary>
        /// Kept so the hook can be removed from the same source on close.
        /// </summary>
        private HwndSource source;

        public EditorMainWindow()
        {
            InitializeComponent();
            this.presenter = EditorObjectFactory.NewEditorMainWindowPresenter(this);
            // Runs in the constructor, so the title is set before the window shows.
            this.presenter.Init();
        }

        private void closeClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void mainControlUnloadingControl(CommandCenter_UserControl uc)
        {
            this.isControlRequest = true;
            Close();
        }

        private void windowClosing(object sender, CancelEventArgs e)
        {
            if (!this.isControlRequest && this.mainControl != null)
            {
                // A false return from the control cancels closing, which keeps the hook and the
                // application alive.
                e.Cancel = !this.mainControl.Close(false);
            }

            if (e.Cancel)
            {
                return;
            }

            // Closing this window ends the whole application.
            removeWndProc();
            Application.Current.Shutdown();
        }

        private void windowLoaded(object sender, RoutedEventArgs e)
        {
            // Hooked on Loaded because the window handle is zero until the native window exists.
            setWndProc();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Clicks on editor custom controls stay with those controls instead of dragging the
            // window.
            if (!(e.Source is Editor.Controls.EditorCustomControl))
            {
                DragMove();
            }
        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        private void getHandle()
        {
            this.handle = new WindowInteropHelper(this).Handle;
        }

        private void setWndProc()
        {
            if (this.handle == IntPtr.Zero) getHandle();

            this.source = HwndSource.FromHwnd(this.handle);

            if (source != null)
            {
                source.AddHook(new HwndSourceHook(wndProc));
            }
        }

        private void removeWndProc()
        {

            if (this.source != null)
            {
                // A new delegate for the same method on this instance equals the one added, so
                // RemoveHook finds it.
                this.source.RemoveHook(new HwndSourceHook(wndProc));
            }
        }

        private IntPtr wndProc(IntPtr hwnd, int msg,
                IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_POWERBROADCAST:
                    switch (wParam.ToInt32())
                    {
                        case PBT_APMSUSPEND:
                            this.setS3Mode(true);
                            break;
                        case PBT_APMRESUMEAUTOMATIC:
                            this.setS3Mode(false);
                            break;
                    }
                    break;
            }

            // handled stays false and zero is returned, so WPF still processes every message as
            // usual.
            return IntPtr.Zero;
        }

        private void setS3Mode(bool s3Mode)
        {
            this.mainControl.SetS3Mode(s3Mode);
        }
    }
}
