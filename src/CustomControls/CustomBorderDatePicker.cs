/*
 * Adds a bindable string Image property to the Xamarin.Forms date picker. Its default is an empty
 * string and its default binding mode is two-way.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class CustomBorderDatePicker : DatePicker
    {
        public static readonly BindableProperty ImageProperty =
           BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty, BindingMode.TwoWay);


        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
