using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarriVel.GalraLix.Tools;

namespace GarriVel.GalraLix.Editor.Controls
{
    /// <summary>
    /// The device picture: one tile a zone group of the model, painted in the zone's colour, the
    /// selected zones outlined, plus the keypad's independent light when the model has one.
    /// Clicking a tile raises GroupClicked with the group's name.
    /// </summary>
    public class ZoneLedMapControl : UserControl
    {
        private readonly WrapPanel panel = new WrapPanel();
        private readonly Border independentLed = new Border { Width = 40, Height = 40, Margin = new Thickness(4), BorderBrush = Brushes.DimGray, BorderThickness = new Thickness(2), Visibility = Visibility.Collapsed };
        private readonly List<ZoneTile> tiles = new List<ZoneTile>();
        private Zones zones;
        private bool supportsKeypad;

        public event Action<string> GroupClicked;
        public event System.Action IndependentLedClicked;

        public ZoneLedMapControl()
        {
            var layout = new DockPanel();
            DockPanel.SetDock(independentLed, Dock.Right);
            layout.Children.Add(independentLed);
            layout.Children.Add(panel);
            Content = layout;
            independentLed.MouseLeftButtonUp += (sender, e) => { if (IndependentLedClicked != null) IndependentLedClicked(); };
        }

        public void InitModel(string modelName)
        {
            supportsKeypad = new ModelSettings(modelName).SupportKeypad;
            independentLed.Visibility = supportsKeypad ? Visibility.Visible : Visibility.Collapsed;
        }

        public void InitData(Zones zoneList)
        {
            zones = zoneList;
            tiles.Clear();
            panel.Children.Clear();
            if (zones == null)
            {
                return;
            }
            foreach (Zone zone in zones)
            {
                foreach (ZoneGroup group in zone.Groups)
                {
                    var tile = new ZoneTile(zone.Name, group.Name);
                    tile.Paint(zone.PrimaryInitialColor);
                    tile.MouseLeftButtonUp += tileClicked;
                    tiles.Add(tile);
                    panel.Children.Add(tile);
                }
            }
        }

        public void PaintZone(Visualization visualization, string zoneName, Color color)
        {
            foreach (ZoneTile tile in tiles.Where(tile => tile.ZoneName == zoneName))
            {
                tile.Paint(color);
            }
        }

        public void PaintIndependentLed(Color color, bool show)
        {
            independentLed.Background = new SolidColorBrush(color);
            if (show && supportsKeypad)
            {
                independentLed.Visibility = Visibility.Visible;
            }
        }

        public void SelectZone(List<string> zoneNames)
        {
            foreach (ZoneTile tile in tiles)
            {
                tile.Selected = zoneNames != null && zoneNames.Contains(tile.ZoneName);
            }
        }

        /// <summary>Every tile back to its zone's colour, none selected.</summary>
        public void ResetZoneGroups()
        {
            foreach (ZoneTile tile in tiles)
            {
                Zone zone = zones == null ? null : zones[tile.ZoneName];
                if (zone != null)
                {
                    tile.Paint(zone.PrimaryInitialColor);
                }
                tile.Selected = false;
            }
        }

        private void tileClicked(object sender, MouseButtonEventArgs e)
        {
            if (GroupClicked != null)
            {
                GroupClicked(((ZoneTile)sender).GroupName);
            }
        }
    }
}
