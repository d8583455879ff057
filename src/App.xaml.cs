/*
 * Sets up the Prism application: it registers each page for navigation and then opens LoginPage
 * once Prism has finished initializing. Static properties keep session values, such as the access
 * token, user identity, selected certificate and screen size, in one place for all pages. When the
 * app starts it turns on App Center analytics, crash reporting and in-app distribution.
 * IsConnection asks the platform's INetworkConnection service for network state each time it is
 * read.
 */
using System;

using Cytanix.ViewModels;
using Cytanix.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism;
using Prism.Ioc;
using Prism.Unity;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Distribute;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
[assembly: Dependency(typeof(Cytanix.Services.ServiceBase))]
namespace Cytanix
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The parameterless constructor passes a null initializer, so no platform-specific types
        /// are registered through this path.
        /// </summary>
        public App() : this(null)
        {
            InitializeComponent();
        }

        /// <summary>
        /// These static values are shared across the whole process and stay null or zero until
        /// other code assigns them.
        /// </summary>
        public static string AccessToken { get; set; }
        public static string Username { get; set; }
        public static int UserId { get; set; }
        public static int SelectedCertificateId { get; set; }
        public static string SelectedFromPage { get; set; }
        public static string UserEmail { get; set; }
        public static double ScreenHeight { get; set; }
        public static double ScreenWidth { get; set; }
        public App(IPlatformInitializer initializer) : base(initializer) {
        }

        /// <summary>
        /// Prism calls this after RegisterTypes, so the "LoginPage" key already resolves to the
        /// page registered under its class name.
        /// </summary>
        protected override async void OnInitialized()
        { 
            await NavigationService.NavigateAsync("LoginPage");
        }

        protected override async void OnStart()
        {
            // Handle when your app starts
            AppCenter.Start("android={android-app-secret};ios={ios-app-secret}",
                  typeof(Analytics), typeof(Crashes));

            await Crashes.SetEnabledAsync(true);
            await Analytics.SetEnabledAsync(true);

            // AlwaysSend makes Crashes send pending crash reports without asking the user first.
            Crashes.NotifyUserConfirmation(UserConfirmation.AlwaysSend);

            // This second Start call adds Distribute to the Analytics and Crashes services started
            // above.
            AppCenter.Start("ios={ios-app-secret};" +
                         "android={android-app-secret}", typeof(Distribute),typeof(Analytics), typeof(Crashes));


            await Distribute.SetEnabledAsync(true);
            await Distribute.IsEnabledAsync();
            await Crashes.IsEnabledAsync();
            await Analytics.IsEnabledAsync();
        }

        /// <summary>
        /// Each page is registered under its class name, which is the key that NavigateAsync looks
        /// up. Pages without an explicit view model get one from Prism's naming convention.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<SignupPage>();
            containerRegistry.RegisterForNavigation<MasterPage>();
            containerRegistry.RegisterForNavigation<WalletPage>();
            containerRegistry.RegisterForNavigation<AccountPage>();
            containerRegistry.RegisterForNavigation<ChangePasswordPage>();
            containerRegistry.RegisterForNavigation<SecurityQuestion>();
            containerRegistry.RegisterForNavigation<ForgotPasswordPage>();
            containerRegistry.RegisterForNavigation<SignupSuccessPage>();
            containerRegistry.RegisterForNavigation<LandingPage>();
            containerRegistry.RegisterForNavigation<AddNewPage>();
            containerRegistry.RegisterForNavigation<SelfVerifiedPage>();
            containerRegistry.RegisterForNavigation<DocumnetData>();
            containerRegistry.RegisterForNavigation<ViewCertificatePage>();
            // This pairs the page with SendViaEmailViewModel explicitly instead of relying on the
            // naming convention.
            containerRegistry.RegisterForNavigation<SendViaEmail,SendViaEmailViewModel>();
            containerRegistry.RegisterForNavigation<LinkedInPage>();
			containerRegistry.RegisterForNavigation<ProfileAndSettingsPage>();
            containerRegistry.RegisterForNavigation<ResetPasswordPage>();
            containerRegistry.RegisterForNavigation<PersonalInformationPage>();
            containerRegistry.RegisterForNavigation<UpdateSecurityQuestionPage>();
            containerRegistry.RegisterForNavigation<MyFiles>();
            containerRegistry.RegisterForNavigation<SelfVierfiedFileUploadSuccessMessage>();
            containerRegistry.RegisterForNavigation<RecentDocs>();
            containerRegistry.RegisterForNavigation<SubscriptionsPage>();
            containerRegistry.RegisterForNavigation<ReviewAndFinishPage>();
            containerRegistry.RegisterForNavigation<CreditHistoryPage, CreditHistoryPageViewModel>();
            containerRegistry.RegisterForNavigation<DocumentHistoryPage>();
            containerRegistry.RegisterForNavigation<PaymentHistoryPage>();
            containerRegistry.RegisterForNavigation<ShareHistoryPage>();
        }

        /// <summary>
        /// Resolved on every read, so a platform INetworkConnection implementation must be
        /// registered with DependencyService.
        /// </summary>
        public static bool IsConnection => DependencyService.Get<Interfaces.INetworkConnection>().HaveNetworkConnection();
    }
}
