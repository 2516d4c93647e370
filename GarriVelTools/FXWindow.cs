using System;
using System.Windows;

namespace GarriVel.Tools
{
    /// <summary>
    /// Base of the product's dialog windows: once the content is built (end of InitializeComponent) it lets the
    /// window put its captions in the current language.
    /// </summary>
    public class FXWindow : Window
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            SetCorrectLanguage();
        }

        protected virtual void SetCorrectLanguage()
        {
        }
    }
}
