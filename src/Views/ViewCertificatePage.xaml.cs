/*
 * Code-behind for a certificate page: it reads its view model from the binding context when built,
 * and on the delete event asks the user to confirm before calling that view model's Delete.
 */
using System;
using Xamarin.Forms;

namespace Cytanix.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ViewCertificatePage : global::Xamarin.Forms.ContentPage {
        private global::Cytanix.ViewModels.ViewCertificatePageViewModel ViewModel;

        public ViewCertificatePage() {
            this.InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // The as-cast leaves ViewModel null if BindingContext is another type, and it is read
            // only once here.
            ViewModel = BindingContext as Cytanix.ViewModels.ViewCertificatePageViewModel;
        }

        private void DeleteCertificate(Object sender, EventArgs e)
        {
            // The handler returns at once; the alert and delete then run on the UI thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await this.DisplayAlert("Alert", "Do you  want to delete this certificate?", "Yes", "No");
                // Delete runs only when the user taps "Yes".
                if (answer)
                {
                    ViewModel.Delete();
                }

            });
        }
    }
}
