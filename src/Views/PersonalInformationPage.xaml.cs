/*
 * Builds a XAML-compiled page whose content, on iOS, stays inside the device's safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cytanix.CustomControls;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInformationPage : ContentPage
    {
        public PersonalInformationPage()
        {
            InitializeComponent();
            // Pads content away from iOS screen regions such as the status bar; other platforms
            // ignore this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
