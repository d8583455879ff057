/*
 * Builds a page from compiled XAML and, on iOS, keeps its content inside the device's safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileAndSettingsPage : ContentPage
    {
        public ProfileAndSettingsPage()
        {
            InitializeComponent();
            // The safe-area setting pads content away from the notch and status bar; other
            // platforms ignore iOS-specific settings.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }
    }
}
