/*
 * Code-behind for a XAML-compiled content page that loads its markup first, then turns on iOS
 * safe-area layout for the page.
 */
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendViaEmail : ContentPage
    {
        public SendViaEmail()
        {
            InitializeComponent();
			On<Xamarin.Forms.PlatformConfiguration.iOS>()
						.SetUseSafeArea(true);
        }
    }
}
