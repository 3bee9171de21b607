/*
 * Shows a percentage as an arc. Setting CurrentValue parses the text, sets InnerCircle's EndAngle
 * from it and, when NBStyle is 0, recolors InnerCircle's fill from the per-channel slope fields.
 * InnerCircleStatus changes visibility directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvoZa.Controls.PerfMon.PerMonSubControls
{
public partial class Arc_Control : UserControl
    {
            /// <summary>
            /// Starts at 0, which turns on value-driven fill coloring; any other value leaves Fill
            /// unchanged.
            /// </summary>
            private int nBStyle;
            #region DependencyProperty

            /// <summary>
            /// Percentage text, read with the invariant culture so "42.5" parses the same on every
            /// machine. Null or text that fails to parse draws as 0.
            /// </summary>
            public static DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue",
                typeof(string), typeof(Arc_Control), new PropertyMetadata(OnVerticalChanged));

            private static void OnVerticalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                double b = 0;
                if (double.TryParse((string)e.NewValue, System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture, out b))
                    b = double.Parse(e.NewValue.ToString(),
                        System.Globalization.CultureInfo.InvariantCulture);
                else
                    b = 0;
                var thisControl = d as Arc_Control;
                // Converts percent to degrees: 25 gives 90, and 100 gives a full 360.
                thisControl.InnerCircle.EndAngle = b * 3.6;
                if (thisControl.NBStyle == 0)
                {
                    SolidColorBrush scb = new SolidColorBrush();
                    // Each channel is its base minus slope times value. At 100, red is 66+171=237,
                    // green 62-34=28 and blue 62-26=36, so the fill moves from dark grey toward
                    // red.
                    scb.Color = Color.FromRgb((byte)(66 - thisControl.R_Color * b), (byte)(62 - thisControl.G_Color * b),
                        (byte)(62 - thisControl.B_Color * b));
                    thisControl.InnerCircle.Fill = scb;
                }
            }

            #endregion

            public int NBStyle { get => nBStyle; set => nBStyle = value; }
            public string CurrentValue { set { SetValue(CurrentValueProperty, value); } get { return (string)GetValue(CurrentValueProperty); } }
             
            /// <summary>
            /// Slopes used by the fill formula; being protected, derived classes can assign others.
            /// </summary>
            protected double R_Color = -1.71;
            protected double G_Color = 0.34;
            protected double B_Color = 0.26;
            public Arc_Control()
            {
                InitializeComponent();
            }

            /// <summary>
            /// Write-only; it does not touch the angle or the fill.
            /// </summary>
            public Visibility InnerCircleStatus { set { InnerCircle.Visibility = value; } }
           

    }
    
}
