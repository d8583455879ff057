/*
 * Shows the view model's asset list as a two-column grid of tappable cards, and filters that list
 * by name prefix as the user types in a search bar. The constructor takes the view model from the
 * BindingContext set in XAML and rebuilds the grid whenever that view model sends "Message".
 * BindData turns lstassets into cards. The search handler points lstassets either at the full
 * templstassets or at a filtered copy, then calls BindData. IsLoading is raised around both steps,
 * and the search handler ignores input while it is set.
 */
using Cytanix.CustomControls;
using Cytanix.Models;
using Cytanix.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalletPage : ContentPage
    {
        WalletPageViewModel viewModel;
        public WalletPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            
            // The `as` cast gives null if the XAML binding context is not a WalletPageViewModel.
            viewModel = BindingContext as WalletPageViewModel;
            // Any WalletPageViewModel sending "Message" to this page triggers a full rebuild of
            // the grid from the current lstassets.
            MessagingCenter.Subscribe<WalletPageViewModel>(this, "Message", (sender) =>
            {
                BindData();
            });
        }

        /// <summary>
        /// Sign-out is handled entirely by the view model.
        /// </summary>
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            this.viewModel.SignOut();
        }

        public async void BindData()
        {
            viewModel.IsLoading = true;
            // The grid is cleared first so that cards from a previous list or filter do not remain
            // alongside the new ones.
            WalletGrid.Children.Clear();
            if(viewModel!=null && viewModel.lstassets != null && viewModel.lstassets.Count > 0)
            {
                int row = 0;
                int column = 0;
                foreach (AssetsDto items in viewModel.lstassets)
                {
                    StackLayout stack = new StackLayout();
                    stack.VerticalOptions= LayoutOptions.Center;
                    stack.HorizontalOptions = LayoutOptions.Center;
                    stack.Spacing = 0;
                    Image img = new Image();
                    img.Source = items.thumbnailpath;
                    img.VerticalOptions = LayoutOptions.Center;
                    img.HorizontalOptions = LayoutOptions.Center;
                    img.HeightRequest = 76;
                    img.WidthRequest = 55;
                    img.Aspect = Aspect.AspectFit;

                    Label certificateName = new Label();
                    certificateName.Text = items.certificatename;
                    certificateName.VerticalOptions = LayoutOptions.Center;
                    certificateName.HorizontalOptions = LayoutOptions.Center;
                    certificateName.LineBreakMode = LineBreakMode.TailTruncation;
                    certificateName.FontFamily = "Montserrat-Regular";
                    certificateName.FontSize = 15;
                    stack.Children.Add(img);
                    stack.Children.Add(certificateName);
                    CustomFrame frame = new CustomFrame
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions= LayoutOptions.Start,
                        HasShadow=true,
                        Padding=new Thickness(10),
                        CornerRadius=5,
                        Margin=new Thickness(10,10,0,0),
                        HeightRequest=130,
                        WidthRequest=160
                    };
                    TapGestureRecognizer tap = new TapGestureRecognizer();
                    frame.GestureRecognizers.Add(tap);
                    // Each handler captures its own loop item, so tapping a card passes that
                    // card's certificateid.
                    tap.Tapped += (s, e) =>
                    {
                        this.viewModel.TappedDocumnet(items.certificateid);
                    };
                    frame.Content = stack;
                    // Cards fill two columns left to right, then wrap to the next row: items 0, 1
                    // and 2 land at (column 0, row 0), (column 1, row 0) and (column 0, row 1).
                    WalletGrid.Children.Add(frame, column, row);
                    column = column + 1;
                    if (column == 2)
                    {
                        column = 0;
                        row = row + 1;
                    }
                }
            }
            viewModel.IsLoading = false;
        }

        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text changes that arrive while a load is in progress are dropped, not queued.
            if (!viewModel.IsLoading)
            {
                viewModel.IsLoading = true;
                // Clearing the search restores the full list held in templstassets.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    if (viewModel != null && viewModel.templstassets != null && viewModel.templstassets.Count > 0)
                    {
                        viewModel.lstassets = viewModel.templstassets;
                        BindData();
                    }
                }
                else
                {
                    if (viewModel != null && viewModel.templstassets != null && viewModel.templstassets.Count > 0)
                    {
                        // Both sides are lowercased, so the prefix match ignores case: "ce"
                        // matches "Certificate A". The filtered result replaces lstassets while
                        // templstassets keeps the full set for later searches.
                        viewModel.lstassets = viewModel.templstassets.Where(a => a.certificatename.ToLower().StartsWith(e.NewTextValue.ToLower())).ToList();
                        BindData();
                    }
                }
                viewModel.IsLoading = false;
            }
        }
    }
}
