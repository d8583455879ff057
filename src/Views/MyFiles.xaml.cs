/*
 * Builds a two-column grid of folder tiles followed by document tiles from the view model's lists,
 * and reacts to messages the view model sends. The constructor takes the view model from the
 * binding context set up by the XAML and subscribes to three MessagingCenter messages: "Message"
 * rebuilds the grid, "LongPress" opens an edit/delete sheet, and "Validation" shakes the folder
 * name label. The search bar filters the view model's temporary lists by name prefix into the
 * displayed lists and rebuilds the grid, while empty search text hands reloading back to the view
 * model. IsLoading works as a busy flag shared by the grid rebuild and the action sheet.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Cytanix.CustomControls;
using Cytanix.ViewModels;
using Cytanix.Models;
namespace Cytanix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyFiles : ContentPage
	{
		/// <summary>
		/// Null when the binding context is not a MyFilesViewModel.
		/// </summary>
		MyFilesViewModel viewModel;

		public MyFiles()
		{
			
			InitializeComponent();
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
			// Must come after InitializeComponent, which is where the XAML assigns the binding
			// context.
			viewModel = BindingContext as MyFilesViewModel;

			// No sender filter here, so a "Message" from any MyFilesViewModel rebuilds this page's
			// grid.
			MessagingCenter.Subscribe<MyFilesViewModel>(this, "Message", (sender) =>
			{
				BindData();
			});

			// Only its own view model's long press: an earlier MyFiles page still on the stack would
			// otherwise show its sheet too, with no folder pressed.
			MessagingCenter.Subscribe<MyFilesViewModel>(this, "LongPress", (sender) =>
			  {
				  ActionView();
			  }, viewModel);

			MessagingCenter.Subscribe<MyFilesViewModel>(this, "Validation", (sender) =>
			{
				Shake();
			});

        }

		public void BindData()
		{
			// Row and column carry over from the folder loop into the document loop, so documents
			// continue right after the last folder. With three folders at (0,0), (1,0) and (0,1),
			// the first document lands in column 1, row 1.
			int row = 0;
            int column = 0;
            viewModel.IsLoading = true;
            // Cleared first so a rebuild replaces the old tiles instead of adding to them.
            if (WalletGrid.Children.Any()) WalletGrid.Children.Clear();
			if(viewModel != null)
            {
                if(viewModel != null && viewModel.lstFolders != null && viewModel.lstFolders.listofFolders != null && viewModel.lstFolders.listofFolders.Count > 0)
                {
                    foreach(var items in viewModel.lstFolders.listofFolders)
                    {
                        StackLayout sLayout = new StackLayout();
                        sLayout.VerticalOptions = LayoutOptions.Center;
                        sLayout.HorizontalOptions = LayoutOptions.Center;

                        // Tapping the tile's layout opens the folder.
                        TapGestureRecognizer tapFolder = new TapGestureRecognizer();
                        tapFolder.Tapped += (s, e) =>
                        {
                            viewModel.TappedFolder(items.path,items.name);
                        };
                        sLayout.GestureRecognizers.Add(tapFolder);

						Image image = new Xamarin.Forms.Image
						{
							Source = "folder.png",
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFill,
							HeightRequest = 50.0,
							WidthRequest = 50.0
						};
                        // The pressed folder item travels as the parameter to the view model's
                        // LongPressedClicked command.
                        LongPressedEffect.SetCommand(image, viewModel.LongPressedClicked);
                        LongPressedEffect.SetCommandParameter(image, items);

						LongPressedEffect lpe = new LongPressedEffect();
						image.Effects.Add(lpe);

						// The image gets its own tap handler as well, with the same effect as
						// tapping the layout.
						TapGestureRecognizer tapFolderImage = new TapGestureRecognizer();
						tapFolderImage.Tapped += (s, e) =>
						{
							viewModel.TappedFolder(items.path, items.name);
						};
						image.GestureRecognizers.Add(tapFolderImage);

                        Label foldrName = new Label();
                        foldrName.Text = items.name;
                        foldrName.VerticalOptions = LayoutOptions.Center;
                        foldrName.HorizontalOptions = LayoutOptions.Center;
						
                        sLayout.Children.Add(image);
                        sLayout.Children.Add(foldrName);
                        WalletGrid.Children.Add(sLayout, column, row);
                        column++;
                        // Wraps after two columns, which keeps the grid two tiles wide.
                        if (column == 2)
                        {
                            column = 0;
                            row++;
                        }
                    }
                }

                if (viewModel != null && viewModel.finalAssets != null && viewModel.finalAssets.Count > 0)
				{

					foreach (var items in viewModel.finalAssets)
					{
						StackLayout sLayout = new StackLayout();
						sLayout.VerticalOptions = LayoutOptions.Center;
						sLayout.HorizontalOptions = LayoutOptions.Center;
						sLayout.Spacing = 0;
						Image image = new Image
						{
							Source = items.thumbnailpath,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							HeightRequest = 76,
							WidthRequest = 55,
							Aspect = Aspect.AspectFit
						};
						Label assetName = new Label();
						assetName.Text = items.certificatename;
						assetName.VerticalOptions = LayoutOptions.Center;
						assetName.HorizontalOptions = LayoutOptions.Center;
						assetName.LineBreakMode = LineBreakMode.TailTruncation;
						assetName.FontFamily = "Montserrat-Regular";
						assetName.FontSize = 15;
						sLayout.Children.Add(image);
						sLayout.Children.Add(assetName);

						CustomFrame frame = new CustomFrame()
						{

							VerticalOptions = LayoutOptions.Start,
							HorizontalOptions = LayoutOptions.Start,
							HasShadow = true,
							Padding = new Thickness(10),
							CornerRadius = 5,
							Margin = new Thickness(10, 10, 0, 0),
							HeightRequest = 130,
							WidthRequest = 160
						};
						TapGestureRecognizer tapDocument = new TapGestureRecognizer();
						frame.GestureRecognizers.Add(tapDocument);
						// Tapping a document tile passes only its certificate id to the view
						// model.
						tapDocument.Tapped += (s, e) =>
						{
							viewModel.TappedDocumnet(items.certificateid);
						};
						frame.Content = sLayout;
						WalletGrid.Children.Add(frame, column, row);

						column++;
						if (column == 2)
						{
							column = 0;
							row++;
						}
					}
				}

				
				
			}
			// Cleared once the grid is built, so ActionView can run again.
			viewModel.IsLoading = false;

        }

		public async void Shake()

		{
			// Six 50 ms moves with the offset shrinking from 15 to 10 to 5 on alternating sides,
			// about 300 ms in all.
			uint timeout = 50;
			await lblFolderName.TranslateTo(-15, 0, timeout);
			await lblFolderName.TranslateTo(15, 0, timeout);
			await lblFolderName.TranslateTo(-10, 0, timeout);
			await lblFolderName.TranslateTo(10, 0, timeout);
			await lblFolderName.TranslateTo(-5, 0, timeout);
			await lblFolderName.TranslateTo(5, 0, timeout);
			// Puts the label back at rest after the last move.
			lblFolderName.TranslationX = 0;

		}

        public async void ActionView()
        {
            // Works as a busy guard: a long press during a rebuild or while a sheet is open is
            // ignored.
            if(viewModel.IsLoading == false)
            {
				viewModel.IsLoading = true;
				// Yields the chosen button's text. Cancel or dismissal matches no case, and the
				// flag is still cleared after the switch.
				string action = await DisplayActionSheet("Select :", "cancel", null, "Edit", "Delete");
                switch(action)
                {
                    case "Edit":
						viewModel.IsLoading = false;
						viewModel.EditFolderName();
                        break;

                    case "Delete":
						// The flag is cleared before the confirmation alert opens.
						viewModel.IsLoading = false;
						bool answer = await DisplayAlert("Delete", "Are you sure wanto to delete this folder?", "Yes", "No");
                        if(answer == true)
                        {
                            viewModel.DeleteFolder();
                        }
						
                        break;
                }
				viewModel.IsLoading = false;
            }
            
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text hands reloading to the view model's own BindData instead of filtering.
            if(string.IsNullOrEmpty(e.NewTextValue))
            {
                if(viewModel != null)
                {
                    viewModel.BindData();
                }
            }
            else
            {
                if(viewModel.tempAssetlist!= null && viewModel.tempAssetlist.Count >0)
                   viewModel.finalAssets = viewModel.tempAssetlist.Where(a => a.certificatename.ToLower().StartsWith(e.NewTextValue.ToLower())).ToList();

                if (viewModel.lstFolders != null && viewModel.tempLstFolders != null && viewModel.tempLstFolders.listofFolders != null && viewModel.tempLstFolders.listofFolders.Count > 0)
                    // A list of its own: lstFolders is the same object as tempLstFolders, which must keep every folder.
                    viewModel.lstFolders = new FoldersList { listofFolders = viewModel.tempLstFolders.listofFolders.Where(l => l.name.ToLower().StartsWith(e.NewTextValue.ToLower())).ToList() };

                // Rebuilds the grid from the filtered lists.
                BindData();
            }
        }
	}
}
