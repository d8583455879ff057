/*
 * Code-behind for a Xamarin.Forms page that builds its XAML-defined layout, then keeps content
 * within the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentHistoryPage : ContentPage
	{
        public PaymentHistoryPage() 
        {
            InitializeComponent();
            // Applies only on iOS; other platforms ignore this setting.
            this.On<iOS>().SetUseSafeArea(true);
        }
    }
}
