using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GalvoZa.Controls
{
    public class CustomComboBox : ComboBox
    {
    }

    /// <summary>
    /// A toggle showing one text when checked (ToggleOn of the string dictionary) and another when
    /// not (ToggleOff).
    /// </summary>
    public class TwoTextToggleButton : ToggleButton
    {
        public TwoTextToggleButton()
        {
            SetResourceReference(ContentProperty, "ToggleOff");
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            SetResourceReference(ContentProperty, "ToggleOn");
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            SetResourceReference(ContentProperty, "ToggleOff");
        }
    }
}
