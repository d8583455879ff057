using System;
using Cytanix.ViewModels;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditHistoryPage : ContentPage
    {

        public CreditHistoryPage()
        {
            // An exception from either step is caught and discarded, so the page is still
            // constructed.
            try
            {
               
                // Loads the page's XAML-defined content, which the XamlCompilation attribute
                // compiles ahead of time.
                InitializeComponent();
                // On iOS, this keeps page content inside the safe area, clear of the notch and
                // home indicator.
                On<iOS>().SetUseSafeArea(true);
               
            }
            catch(Exception ex)
            {

            }
        }
    }
}
