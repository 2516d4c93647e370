using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace GarriVel.GalraLix.Tools
{
    /// <summary>The editor's helpers over the WPF element tree and colour text.</summary>
    public static partial class Utils
    {
        /// <summary>The first element named so below root (depth first), or null.</summary>
        public static FrameworkElement GetDescendantByName(DependencyObject root, string name)
        {
            if (root == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                var element = child as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return element;
                }
                FrameworkElement found = GetDescendantByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The level-th ancestor (1: the nearest) of the given type, or null.</summary>
        public static DependencyObject GetAncestor(DependencyObject element, Type type, int level)
        {
            DependencyObject current = element;
            while (current != null)
            {
                current = parentOf(current);
                if (current != null && type.IsInstanceOfType(current) && --level == 0)
                {
                    return current;
                }
            }
            return null;
        }

        /// <summary>The root of the element's tree (its window when it is shown in one).</summary>
        public static DependencyObject GetTopAncestor(DependencyObject element)
        {
            DependencyObject current = element;
            DependencyObject parent;
            while (current != null && (parent = parentOf(current)) != null)
            {
                current = parent;
            }
            return current;
        }

        /// <summary>"#AARRGGBB" (or without '#') as a number.</summary>
        public static long ConvertHexToInt(string hex)
        {
            return long.Parse((hex ?? "").Trim().TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        private static DependencyObject parentOf(DependencyObject element)
        {
            DependencyObject parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
