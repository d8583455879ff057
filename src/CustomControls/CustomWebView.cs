/*
 * Web view adding a bindable Uri string that defaults to null. It is separate from WebView's own
 * Source and is not linked to it here.
 */
using System;
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class CustomWebView : WebView
    {
        public static readonly BindableProperty UriProperty =
         BindableProperty.Create(nameof(Uri), typeof(string), typeof(CustomWebView),
             null);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
