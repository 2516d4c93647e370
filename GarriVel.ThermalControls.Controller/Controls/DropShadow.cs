using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarriVel.ThermalControls.Controller.Controls {

    /// <summary>
    /// Draws a soft shadow as a stack of rounded rectangles, largest first, each inset by one
    /// pixel, whose alphas add up to a cosine falloff.
    /// </summary>
    public class DropShadow : Decorator {

        public static readonly DependencyProperty ShadowCornerRadiusXProperty = DependencyProperty.Register("ShadowCornerRadiusX", typeof(double), typeof(DropShadow), new PropertyMetadata(5.0, OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowCornerRadiusYProperty = DependencyProperty.Register("ShadowCornerRadiusY", typeof(double), typeof(DropShadow), new PropertyMetadata(5.0, OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowOffsetXProperty = DependencyProperty.Register("ShadowOffsetX", typeof(double), typeof(DropShadow), new PropertyMetadata(4.0, OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowOffsetYProperty = DependencyProperty.Register("ShadowOffsetY", typeof(double), typeof(DropShadow), new PropertyMetadata(4.0, OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register("ShadowColor", typeof(Color), typeof(DropShadow), new PropertyMetadata(Color.FromArgb(50, 0, 0, 0), OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowSoftnessProperty = DependencyProperty.Register("ShadowSoftness", typeof(int), typeof(DropShadow), new PropertyMetadata(12, OnShadowPropertyChanged));
        public static readonly DependencyProperty ShadowGrowProperty = DependencyProperty.Register("ShadowGrow", typeof(int), typeof(DropShadow), new PropertyMetadata(0, OnShadowPropertyChanged));


        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ShadowCornerRadiusX {
            get { return (double)GetValue(ShadowCornerRadiusXProperty); }
            set { SetValue(ShadowCornerRadiusXProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ShadowCornerRadiusY {
            get { return (double)GetValue(ShadowCornerRadiusYProperty); }
            set { SetValue(ShadowCornerRadiusYProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ShadowOffsetX {
            get { return (double)GetValue(ShadowOffsetXProperty); }
            set { SetValue(ShadowOffsetXProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ShadowOffsetY {
            get { return (double)GetValue(ShadowOffsetYProperty); }
            set { SetValue(ShadowOffsetYProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public Color ShadowColor {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public int ShadowSoftness {
            get { return (int)GetValue(ShadowSoftnessProperty); }
            set { SetValue(ShadowSoftnessProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public int ShadowGrow {
            get { return (int)GetValue(ShadowGrowProperty); }
            set { SetValue(ShadowGrowProperty, value); }
        }


        /// <summary>
        /// Holds (cos + 1) / 2 for each whole degree, so index 0 gives 1.0 and index 179 gives
        /// almost 0; slot 180 is never filled and stays 0.
        /// </summary>
        double[] lookupTable = new double[181];
        Rect _rec = new Rect();

        double _cornerX;
        double _cornerY;
        double _inc;
        int _numRects;

        /// <summary>
        /// The table depends on nothing else, so it is filled once per instance before any render
        /// runs.
        /// </summary>
        public DropShadow() {
            for (int i = 0; i < 180; i++) {
                double rads = DegToRads(i);
                lookupTable[i] = (Math.Cos(rads) + 1) * 0.5;
            }
            // Property callbacks do not fire for default values, so the first precalculation is
            // done once the control is loaded.
            Loaded += DropShadow_Loaded;
        }

        void DropShadow_Loaded(object sender, RoutedEventArgs e) {
            SetProperties();
        }

        protected override void OnRender(DrawingContext drawingContext) {

            //We'll draw our rects starting with the largest one hence we need the full shadow area.
            Rect rect = new Rect();
            // _rec already holds the outward reach and the offset; ActualWidth and ActualHeight
            // are clamped so a negative size never shrinks the shadow.
            rect.X = _rec.X; rect.Y = _rec.Y;
            rect.Width = Pos(ActualWidth) + _rec.Width; rect.Height = Pos(ActualHeight) + _rec.Height;

            double cx = _cornerX;
            double cy = _cornerY;


            //We need to keep track of the previous alpha value to calculate the delta.
            double alpha = ShadowColor.A; //This is the max alpha value.
            double prevAlpha = 0;
            // Index x = i * _inc runs from near 180 down to _inc; with softness 12, _inc is 15, so
            // x goes 180, 165, ... 15.
            for (int i = _numRects; i > 0; i--) {
                //We use a lookup table to get the correct alpha value for each rect.
                int x = (int)(i * _inc);

                //Get the alpha value from the lookup table.                          
                alpha = lookupTable[x] * ShadowColor.A;

                //Calculate the delta which is the difference between 
                //the current alpha and previous alpha value.                           
                alpha -= prevAlpha;

                //Create a new brush from the shadow color.
                SolidColorBrush brush = new SolidColorBrush(ShadowColor);

                //We have calculated the delta hence we the the new brush to have that alpha value.
                brush.Color = Color.FromArgb((byte)alpha, brush.Color.R, brush.Color.G, brush.Color.B);

                //Draw a rect with the shadow brush.
                drawingContext.DrawRoundedRectangle(brush, null, rect, cx, cy);

                //We'll contract the rect for the next drawing call, this will make the rect smaller, blurring the shadow.            
                rect.X += 1; rect.Y += 1;
                // Once the rect can no longer shrink by two pixels, the loop stops early instead
                // of drawing rects with negative size.
                if (rect.Width - 2 > 0 && rect.Height - 2 > 0) {
                    rect.Width -= 2; rect.Height -= 2;
                }
                else {
                    i = 0;
                }

                //Remember the current target alpha value (the previous one plus this delta)
                prevAlpha += alpha;

                //Decrement the corners of the rect to correspond to the smaller rect
                cx--;
                // Corner radii go down by one per step so the inner rects keep their corners in
                // line with the outer ones.
                cy--;
            }
        }


        //We need to pre calc some values every time a shadow property changes for performance.
        static void OnShadowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((DropShadow)d).SetProperties();
        }

        /// <summary>
        /// Integer division applies here: softness 12 with grow 0 gives a 6-pixel reach each side,
        /// so the default rect starts at (-2, -2) with offset 4 and is 12 wider and taller than the
        /// control.
        /// </summary>
        void SetProperties() {
            _numRects = ShadowSoftness;
            _cornerX = ShadowCornerRadiusX + _numRects / 2;
            _cornerY = ShadowCornerRadiusY + _numRects / 2;
            _rec.X = -(_numRects / 2 + ShadowGrow - ShadowOffsetX);
            _rec.Y = -(_numRects / 2 + ShadowGrow - ShadowOffsetY);
            _rec.Width = (_numRects / 2 + ShadowGrow) * 2;
            _rec.Height = (_numRects / 2 + ShadowGrow) * 2;
            // 180 / _numRects is integer division, so softness 7 gives 25 rather than 25.7; a
            // softness of 0 draws no rects, so its step is never used.
            _inc = 180 / Math.Max(_numRects, 1);
            // Cached values change what OnRender draws, so a redraw is requested.
            InvalidateVisual();
        }

        #region Helper Functions

        double Pos(double p) {
            return p < 0 ? 0 : p;
        }

        double DegToRads(double p) {
            return p * Math.PI / 180;
        }

        #endregion
    }

}
