using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GarriVel.GalraLix.Tools.Controls
{
    /// <summary>
    /// A ring of the model's colours (the quick-change colours of its model data, shown as their swatch and
    /// picked as the colour sent to the lights; black added where the action may be black; excluded colours
    /// left out). A left click picks the primary colour, a right click the secondary colour of a morph; other
    /// actions take one colour for both. The primary colour's segment is outlined white, a morph's secondary grey.
    /// </summary>
    public class DynamicColorWheel : Canvas
    {
        private const double OuterRadius = 100;
        private const double InnerRadius = 30;
        private const double Gap = 0.02;

        private string model;
        private List<string> colorsToExclude = new List<string>();
        private bool allowBlack;
        private Action action;
        private Color primaryColor;
        private Color secondaryColor;

        /// <summary>Raised with the primary and secondary colours after the user picks a colour.</summary>
        public event System.Action<Color, Color> SelectedColorChanged;

        public DynamicColorWheel()
        {
            Width = 2 * OuterRadius;
            Height = 2 * OuterRadius;
        }

        public Color PrimaryColor
        {
            get { return primaryColor; }
            set
            {
                primaryColor = value;
                markSelection();
            }
        }

        public Color SecondaryColor
        {
            get { return secondaryColor; }
            set
            {
                secondaryColor = value;
                markSelection();
            }
        }

        /// <summary>Lays out the colours of the model, leaving out those given as "AARRGGBB" text.</summary>
        public void RefreshLayout(string modelToShow, List<string> colorsToExclude = null)
        {
            model = modelToShow;
            this.colorsToExclude = colorsToExclude ?? new List<string>();
            build();
        }

        public void CleanLayout()
        {
            Children.Clear();
            action = null;
        }

        /// <summary>Shows the action's colours as the selection.</summary>
        public void SetData(Action data, bool isBlackAllowed)
        {
            action = data;
            primaryColor = data.Color1;
            secondaryColor = data.Color2;
            if (allowBlack != isBlackAllowed)
            {
                allowBlack = isBlackAllowed;
                build();
            }
            else
            {
                markSelection();
            }
        }

        private void build()
        {
            Children.Clear();
            List<KeyValuePair<Color, Color>> colors = new ModelSettings(model).QuickChangeColors
                .Select(color => new KeyValuePair<Color, Color>(parse(color.ColorToShow), parse(color.RealColor))).ToList();
            if (allowBlack)
            {
                colors.Add(new KeyValuePair<Color, Color>(Colors.Black, Colors.Black));
            }
            colors = colors.Where(color => !colorsToExclude.Contains(color.Value.ToString().TrimStart('#'), StringComparer.OrdinalIgnoreCase)).ToList();

            double step = 2 * Math.PI / colors.Count;
            for (int i = 0; i < colors.Count; i++)
            {
                Color realColor = colors[i].Value;
                Path segment = new Path
                {
                    Fill = new SolidColorBrush(colors[i].Key),
                    Data = sector(i * step, (i + 1) * step - Gap),
                    Tag = realColor,
                    Cursor = Cursors.Hand
                };
                segment.MouseLeftButtonUp += (sender, e) => pick(realColor, false);
                segment.MouseRightButtonUp += (sender, e) => pick(realColor, true);
                Children.Add(segment);
            }
            markSelection();
        }

        private void pick(Color color, bool secondary)
        {
            bool morph = isMorph();
            if (!secondary || !morph)
            {
                primaryColor = color;
            }
            if (secondary || !morph)
            {
                secondaryColor = color;
            }
            markSelection();
            if (SelectedColorChanged != null)
            {
                SelectedColorChanged(primaryColor, secondaryColor);
            }
        }

        private void markSelection()
        {
            bool morph = isMorph();
            foreach (Path segment in Children.OfType<Path>())
            {
                Color color = (Color)segment.Tag;
                segment.Stroke = color == primaryColor ? Brushes.White : (morph && color == secondaryColor ? Brushes.Gray : null);
                segment.StrokeThickness = 3;
            }
        }

        private bool isMorph()
        {
            return action != null && action.Type == ActionEnum.MORPH;
        }

        private static Color parse(string color)
        {
            return (Color)ColorConverter.ConvertFromString(color);
        }

        /// <summary>The ring's part between two angles (radians, clockwise from the top).</summary>
        private static Geometry sector(double from, double to)
        {
            bool large = to - from > Math.PI;
            PathFigure figure = new PathFigure { StartPoint = point(OuterRadius, from), IsClosed = true };
            figure.Segments.Add(new ArcSegment(point(OuterRadius, to), new Size(OuterRadius, OuterRadius), 0, large, SweepDirection.Clockwise, true));
            figure.Segments.Add(new LineSegment(point(InnerRadius, to), true));
            figure.Segments.Add(new ArcSegment(point(InnerRadius, from), new Size(InnerRadius, InnerRadius), 0, large, SweepDirection.Counterclockwise, true));
            return new PathGeometry(new[] { figure });
        }

        private static Point point(double radius, double angle)
        {
            return new Point(OuterRadius + radius * Math.Sin(angle), OuterRadius - radius * Math.Cos(angle));
        }
    }
}
