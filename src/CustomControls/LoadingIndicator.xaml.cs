/*
 * Code-behind for a XAML content view; the constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingIndicator : ContentView
    {
        public LoadingIndicator()
        {
            InitializeComponent();
        }
    }
}
