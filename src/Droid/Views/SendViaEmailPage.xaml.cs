/*
 * Registers an empty PageRenderer subclass as the Android renderer for the SendViaEmail page, so
 * default page rendering applies.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Cytanix.Droid.Views;

[assembly: ExportRenderer(typeof(Cytanix.Views.SendViaEmail), typeof(SendViaEmailPage))]
namespace Cytanix.Droid.Views
{
    public class SendViaEmailPage : PageRenderer
    {
        public SendViaEmailPage()
        {
        }
    }
}
