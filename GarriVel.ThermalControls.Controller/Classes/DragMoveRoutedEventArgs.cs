/*
 * Attaches two positions to a routed event, a source point and a target point, so handlers of a
 * drag-style move can read where it started and where it ended.
 */
using System.Windows;

namespace GarriVel.ThermalControls.Controller.Classes {

    public class DragMoveRoutedEventArgs : RoutedEventArgs {

        public Point SourcePoint { get; set; }
        public Point TargetPoint { get; set; }

        public DragMoveRoutedEventArgs(object sender, Point sourcePoint, Point targetPoint) {
            this.SourcePoint = sourcePoint;
            this.TargetPoint = targetPoint;
        }
    }
}
