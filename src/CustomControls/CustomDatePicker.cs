/*
 * Adds to DatePicker a placeholder string, an image string and a nullable date as bindable
 * properties; only the nullable date is linked to the picker, through the handler the constructor
 * adds.
 */
using System;
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    /// <summary>
    /// DatePicker whose date stays null, showing PlaceHolder, until the user picks one; NullableDate
    /// binds two-way by default.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty PlaceHolderProperty =
            BindableProperty.Create(nameof(PlaceHolder), typeof(string), typeof(CustomDatePicker), string.Empty);

        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomDatePicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomDatePicker), string.Empty);

        public CustomDatePicker()
        {
            // The link runs one way: each change of Date sets NullableDate, but setting
            // NullableDate, e.g. to null, leaves Date as is, and picking the date Date already
            // holds raises no DateSelected.
            DateSelected += (sender, e) => NullableDate = e.NewDate;
        }

        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
