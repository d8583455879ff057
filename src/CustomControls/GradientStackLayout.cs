/*
 * Stack layout carrying two bindable colours for a gradient, StartColor defaulting to gray and
 * EndColor to black. The class only stores the two values; it contains no drawing code.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class GradientStackLayout : StackLayout
    {
        /// <summary>
        /// Each colour keeps its default until set, so a layout with neither set reports gray to
        /// black.
        /// </summary>
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientStackLayout), Color.Gray);
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientStackLayout), Color.Black);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }
    }
}
