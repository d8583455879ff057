/*
 * Shows a page that swaps its XAML-built content for a web view opened on a LinkedIn
 * profile-certification page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkedInPage : ContentPage
    {
        public LinkedInPage()
        {
            InitializeComponent();
            try
            {
                WebView webView = new WebView();
                webView.Source = "https://www.linkedin.com/profile/add?startTask=CERTIFICATION_NAME";

                // Setting Content here replaces whatever InitializeComponent built from the XAML.
                Content = webView;
            }
            catch (Exception)
            {
            }
          
        }
    }
}
