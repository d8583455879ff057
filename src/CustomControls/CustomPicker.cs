/*
 * Picker with a bindable Image string that defaults to an empty string rather than null, so code
 * reading it gets a string even when nothing was set.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker),
                string.Empty);

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

    }
}
