/*
 * Shows the password-change screen: it loads its XAML, keeps the view model found as binding
 * context, and passes the toolbar button's click to that view model to sign out.
 */
using Cytanix.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
    {
        private ChangePasswordPageViewModel viewModel;
        public ChangePasswordPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Read after InitializeComponent so a binding context set in the XAML is already in
            // place.
            viewModel = BindingContext as ChangePasswordPageViewModel;
        }

        void ToolbarItem_Clicked(System.Object sender, System.EventArgs e)
        {
            viewModel.SignOut();
        }
    }
}
