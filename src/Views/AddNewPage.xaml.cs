/*
 * Code-behind that loads a compiled XAML page and keeps its content inside the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewPage : ContentPage
    {

        #region Constructors

        public AddNewPage()
        {
            InitializeComponent();
            // Pads content clear of the notch and home indicator; other platforms ignore this
            // setting.
            On<iOS>().SetUseSafeArea(true);
        }

        #endregion
    }
}
