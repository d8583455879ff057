/*
 * View cell with a bindable SelectedBackgroundColor that defaults to white. The cell only stores
 * the colour; nothing in this class applies it when the cell is selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class CustomListViewCell : ViewCell
    {
        /// <summary>
        /// The default applies until a value is set, so an unset cell still reports white.
        /// </summary>
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(CustomListViewCell),
                Color.White);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
