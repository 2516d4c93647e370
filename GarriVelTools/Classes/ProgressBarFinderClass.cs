using System.Linq;
using System.Windows;
using System.Windows.Media;
using GarriVel.Tools.Controls;

namespace GarriVel.Tools.Classes
{
    /// <summary>
    /// Finds the progress bar of the window that holds a control (the editor's main window has one).
    /// </summary>
    public static class ProgressBarFinderClass
    {
        public static CustomProgressBar FindProgressBar(DependencyObject start)
        {
            DependencyObject top = Window.GetWindow(start) ?? start;
            DependencyObject parent;
            while (top is Visual && (parent = VisualTreeHelper.GetParent(top) ?? LogicalTreeHelper.GetParent(top)) != null)
            {
                top = parent;
            }
            return find(top);
        }

        private static CustomProgressBar find(DependencyObject element)
        {
            if (element is CustomProgressBar)
            {
                return (CustomProgressBar)element;
            }
            return LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>().Select(find).FirstOrDefault(bar => bar != null);
        }
    }
}
