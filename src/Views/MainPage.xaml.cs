/*
 * Provides the main page; its toolbar item signs the user out through the page's view model.
 */
using System;
using Xamarin.Forms;
using Cytanix.ViewModels;

namespace Cytanix.Views
{
    public partial class MainPage : ContentPage
    {
        MainPageViewModel viewModel;
        public MainPage()
        {
            InitializeComponent();
            // The view model comes from the BindingContext set in XAML; the as cast yields null if
            // it has another type.
            viewModel = BindingContext as MainPageViewModel;
        }

        void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            viewModel.SignOut();
        }
    }
}
