/*
 * Shows a view model's asset list as a two-column grid of tappable thumbnail tiles, and narrows
 * that list by name prefix as the user types in a search bar. The constructor takes the view model
 * from BindingContext after InitializeComponent. It then rebuilds the grid whenever that view
 * model sends "Message". Searching sets lstassets from templstassets, which holds the full list,
 * and then rebuilds. Tapping a tile passes that tile's certificate id to the view model.
 */
using System;
using System.Linq;
using Cytanix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentDocs : ContentPage
    {
        /// <summary>
        /// This field is null when BindingContext is not a RecentDocsViewModel, because the cast
        /// uses "as".
        /// </summary>
        RecentDocsViewModel viewModel;
        public RecentDocs()
        {
            InitializeComponent();

            // Keeps the page content inside the iOS safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            viewModel = this.BindingContext as RecentDocsViewModel;

            // The page itself is the subscriber. A "Message" sent by any RecentDocsViewModel
            // triggers a full grid rebuild.
            MessagingCenter.Subscribe<RecentDocsViewModel>(this, "Message", sender =>
            {
                BindData();
            });

        }

        /// <summary>
        /// Rebuilds the grid from the current lstassets. IsLoading is set before the rebuild and
        /// cleared after it.
        /// </summary>
        public void BindData()
        {
            viewModel.IsLoading = true;
            // Every rebuild starts from an empty grid so earlier tiles are not stacked under the
            // new ones, and a search that matches nothing shows none.
            WalletGrid.Children.Clear();
            if (viewModel != null && viewModel.lstassets != null && viewModel.lstassets.Count > 0)
            {
                int row = 0, column = 0;
                foreach (var items in viewModel.lstassets)
                {
                    StackLayout sl = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Spacing = 0,
                    };

                    Image img = new Image
                    {
                        Source = items.thumbnailpath,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center
                    };


                    Label lbl = new Label
                    {
                        Text = items.certificatename,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation
                    };

                    sl.Children.Add(img);
                    sl.Children.Add(lbl);

                    Frame frame = new Frame
                    {

                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        HasShadow = true,
                        Padding = 10,
                        CornerRadius = 5,
                        Margin = new Thickness(10, 10, 0, 0),
                        HeightRequest = 100,
                        WidthRequest = 100
                    };

                    var tap = new TapGestureRecognizer();
                    frame.GestureRecognizers.Add(tap);
                    // The lambda captures this iteration's item, so each tile reports its own
                    // certificate id.
                    tap.Tapped += (s, e) => viewModel.TappedDocumnet(items.certificateid);
                    frame.Content = sl;
                    // Tiles fill two columns left to right. For example, the fifth item (index 4)
                    // goes to column 0, row 2.
                    WalletGrid.Children.Add(frame, column, row);
                    column++;
                    if (column == 2)
                    {
                        column = 0;
                        row++;
                    }
                }
            }
            viewModel.IsLoading = false;
        }

        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Clearing the search text restores the full list from templstassets.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                // When templstassets is null or empty, nothing is rebuilt and the grid keeps its
                // current tiles.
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
                    // This is a case-insensitive prefix match. For example, "ce" matches
                    // "Certificate A" but not "My certificate". templstassets is left as it is, so
                    // every search starts from the full list.
                    viewModel.lstassets = viewModel.templstassets.Where(a => a.certificatename.ToLower().StartsWith(e.NewTextValue.ToLower())).ToList();
                    BindData();
                }
            }
        }
    }
}
