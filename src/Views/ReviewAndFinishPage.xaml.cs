/*
 * Shows a payment page in a web view after the view model sends a message, and hands control back
 * to the view model when the page reaches a success address. The constructor subscribes to
 * "Message" from ReviewAndFinishPageViewModel. Each message reads the binding context as that view
 * model and rebuilds the page content through BindData. BindData needs viewModel to be set first,
 * because the close tap and the navigation handler both call into it.
 */
using Cytanix.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewAndFinishPage : ContentPage
    {
        ReviewAndFinishPageViewModel viewModel;

        public ReviewAndFinishPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // The subscription is keyed to this page. Each "Message" builds a new layout that
            // replaces whatever contentview showed before.
            MessagingCenter.Subscribe<ReviewAndFinishPageViewModel>(this, "Message", (sender) =>
            {
               
                viewModel = (BindingContext as ReviewAndFinishPageViewModel);
                BindData();
            }, null);

        }
        public void BindData()
        {
            var mainStackLayout = new StackLayout();
            mainStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            mainStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;


            Image closeBtn = new Image()
            {
                Source = "close_black.png",
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
            };
            TapGestureRecognizer popupCloseTapped = new TapGestureRecognizer();
            popupCloseTapped.Tapped += (s, e) =>
            {

                viewModel.popupclose();
            };
            closeBtn.GestureRecognizers.Add(popupCloseTapped);

           
            WebView webView = new WebView();
            // The view model is told the web view is showing before the page starts loading.
            viewModel.IsWebViewVisibile = true;
            // The address is the base followed by CommonModel.Amount and App.UserEmail, joined by
            // "/". For example, an amount of 25 gives the base, then "25/", then the email.
            webView.Source = "https://dev.payments.example/stripe/" + Cytanix.Helepers.CommonModel.Amount + "/" + App.UserEmail ;
            webView.Navigating += Web_Navigating;
            webView.Navigated += Web_Navigated;
            webView.HorizontalOptions = LayoutOptions.FillAndExpand;
            webView.VerticalOptions = LayoutOptions.FillAndExpand;

            mainStackLayout.Children.Add(closeBtn);
            mainStackLayout.Children.Add(webView);


            contentview.Content = mainStackLayout; 
            // The new content is sized to the full screen dimensions stored on App.
            contentview.Content.HeightRequest = App.ScreenHeight;
            contentview.Content.WidthRequest = App.ScreenWidth;
        }
        void Web_Navigating(object sender, WebNavigatingEventArgs e)
        {
           
            // The check is an exact string match, so any other address, even one that differs only
            // slightly, is ignored and navigation goes on.
            if(e.Url.Equals("https://stripe.com/isSuccess=true"))
            {
                viewModel.BackfromStrip();
            }
        }

        void Web_Navigated(object sender, WebNavigatedEventArgs e)
        {

        }
    }
}
