/*
 * Builds a side menu of four entries and shows the chosen page in the detail area. Selecting an
 * entry passes its title to the view model, which returns a page asynchronously. A non-null page
 * is wrapped in a RootPage on the main thread, and the menu closes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Cytanix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        MasterPageViewModel viewModel;
        public MasterPage()
        {
            InitializeComponent();
            viewModel = BindingContext as MasterPageViewModel;
            // Each Menu pairs an icon file with the title that GetDetailPage receives on
            // selection.
            listView.ItemsSource = new List<Menu>
            {
            new Menu("wallet.png","Wallet"),
            new Menu("Files.png","Files"),
            new Menu("account.png","My Account"),
            new Menu("Change_Password.png","Change Password")
            };
            Detail = new RootPage(new MainPage());
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with null, and this return
            // ignores that event.
            if (e.SelectedItem == null) return;
            Task.Factory.StartNew(async () => {
                      await viewModel.GetDetailPage((e.SelectedItem as Menu).Title).ContinueWith(page =>
                    {
                        // A null page leaves the current detail in place.
                        if (page.Result == null) return;
                        // The continuation runs off the UI thread, so page changes are sent back
                        // to it.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Detail = new RootPage(page.Result);
                            Detail.BackgroundColor = Color.White;
                            IsPresented = false;
                        });

                    });

            });
            
            
            ((ListView)sender).SelectedItem = null;
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            IsPresented = false;
        }
    }

    public class Menu
    {
        public string Icon { get; set; }
        public string Title { get; set; }
        public Menu(string icon, string title)
        {
            Icon = icon;
            Title = title;
        }
    }
}
