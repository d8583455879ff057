/*
 * Code-behind for a page that turns on iOS safe-area insets and keeps its view model from the
 * binding context, so picking a date can flag that an expiry date was chosen.
 */
using Cytanix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumnetData : ContentPage
    {
        #region Properties
        /// <summary>
        /// Null when BindingContext is not a DocumnetDataViewModel, because "as" yields null
        /// instead of throwing.
        /// </summary>
        public DocumnetDataViewModel ViewModel;
        #endregion

        #region Constructor
        public DocumnetData()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Read after InitializeComponent, since loading the XAML can set BindingContext.
            ViewModel = BindingContext as DocumnetDataViewModel;
        }
        private void CustomDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Only ever set to true here, never cleared.
            ViewModel.isExpiryDateSelected = true;
        }
        private void ExpiryDate_Focused(object sender, FocusEventArgs e)
        {
        }

        private void ExpiryDate_Unfocused(object sender, FocusEventArgs e)
        {
        }
        #endregion
    }
}
