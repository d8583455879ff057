/*
 * Code-behind for a XAML-compiled page whose constructor loads its markup, then on iOS keeps
 * content inside the safe area.
 */
using Cytanix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentHistoryPage : ContentPage
    {
        public DocumentHistoryPage()
        {
            InitializeComponent();
            // Insets the page so content avoids the notch and home indicator; other platforms
            // ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }
    }
}
