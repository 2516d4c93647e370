using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// One lit part of the device picture: a zone group drawn as a coloured tile with its name.
    /// </summary>
    public class ZoneTile : Border
    {
        private static readonly Brush selectedBrush = Brushes.White;
        private static readonly Brush normalBrush = Brushes.DimGray;

        public string ZoneName { get; private set; }
        public string GroupName { get; private set; }

        public ZoneTile(string zoneName, string groupName)
        {
            ZoneName = zoneName;
            GroupName = groupName;
            Width = 90;
            Height = 60;
            Margin = new Thickness(4);
            BorderThickness = new Thickness(2);
            BorderBrush = normalBrush;
            Cursor = System.Windows.Input.Cursors.Hand;
            Child = new TextBlock
            {
                Text = groupName,
                Foreground = Brushes.White,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom
            };
        }

        public void Paint(Color color)
        {
            Background = new SolidColorBrush(color);
        }

        public bool Selected
        {
            set { BorderBrush = value ? selectedBrush : normalBrush; }
        }
    }
}
