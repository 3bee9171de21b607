/*
 * Button with three ImageSource dependency properties, named for normal, hover and pressed images,
 * that a style or template can bind to. The static constructor overrides the default style key, so
 * WPF looks for a style keyed to TriStateButton rather than Button. The class itself contains no
 * logic that switches between the images.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalvoZa.Controls
{
    public class TriStateButton : Button
    {
        static TriStateButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TriStateButton), new FrameworkPropertyMetadata(typeof(TriStateButton)));
        }

        /// <summary>
        /// The registered names are ImageHover, ImagePressed and ImageNormal, not the field names.
        /// The wrappers below use them, and bindings must use these names too.
        /// </summary>
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("ImageHover", typeof(ImageSource), 
            typeof(TriStateButton), new PropertyMetadata(null));
        public static readonly DependencyProperty PressedImageProperty = DependencyProperty.Register("ImagePressed", typeof(ImageSource),
            typeof(TriStateButton), new PropertyMetadata(null));
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("ImageNormal", typeof(ImageSource),
            typeof(TriStateButton), new PropertyMetadata(null));
        public ImageSource ImageHover
        {
            get
            {
                return (ImageSource)GetValue(HoverImageProperty);
            }
            set
            {
                SetValue(HoverImageProperty, value);
            }
        }
        public ImageSource ImagePressed
        {
            get
            {
                return (ImageSource)GetValue(PressedImageProperty);
            }
            set
            {
                SetValue(PressedImageProperty, value);
            }
        }
        public ImageSource ImageNormal
        {
            get
            {
                return (ImageSource)GetValue(NormalImageProperty);
            }
            set
            {
                SetValue(NormalImageProperty, value);
            }
        }

    }
}
