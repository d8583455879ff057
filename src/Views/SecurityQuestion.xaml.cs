/*
 * Builds the page from its compiled XAML, keeps its content inside the iOS safe area, and holds
 * the view model set as its binding context.
 */
using Cytanix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecurityQuestion : ContentPage
    {
        SecurityQuestionViewModel viewModel;
        int itemcount;
        public SecurityQuestion()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // The as cast leaves viewModel null when no binding context is set or it has another
            // type.
            viewModel = this.BindingContext as SecurityQuestionViewModel;
        }
        void EntryAnswer_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
