/*
 * Defines a XAML-compiled page whose constructor builds its markup and then, on iOS only, keeps
 * its content inside the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;


namespace Cytanix.Views
{
    /*******************************************************************************************
    * This class contains methods for loading Share history 
    * ***********************************************************************************************/

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareHistoryPage : ContentPage
    {
        public ShareHistoryPage()
        {
            InitializeComponent();
            // On iOS, safe-area padding keeps content clear of the notch and home indicator; other
            // platforms ignore this setting.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
