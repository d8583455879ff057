/*
 * Builds the page from its compiled XAML and, on iOS, keeps its content inside the device's safe
 * area.
 */
using Cytanix.CustomControls;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateSecurityQuestionPage : ContentPage
    {
        public UpdateSecurityQuestionPage()
        {
            InitializeComponent();
            // Takes effect only on iOS; other platforms ignore this setting.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
