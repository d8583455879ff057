/*
 * Code-behind for the account page that passes the toolbar button's click to the view model's
 * SignOut.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Cytanix.Models;
using Cytanix.ViewModels;
using Prism.Navigation;
using Prism.Mvvm;
using Cytanix.Views;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountPage : ContentPage
    {
        AccountPageViewModel viewModel;
        public AccountPage()
        {
            InitializeComponent();
            // The cast gives null if BindingContext is not yet an AccountPageViewModel, and the
            // click handler would then fail.
            viewModel = BindingContext as AccountPageViewModel;
        }

        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
           viewModel.SignOut();
        }
    }
}
