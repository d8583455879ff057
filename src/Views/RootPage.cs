/*
 * Wraps a page in a navigation stack with a green bar, white bar text and an empty title.
 */
using Xamarin.Forms;

namespace Cytanix.Views
{
    public class RootPage : NavigationPage
    {
        public RootPage(Page rootPage) : base(rootPage)
        {
            BarBackgroundColor = Color.FromHex("#009900");
            BarTextColor = Color.White;

            Title = "";
        }
    }
}
