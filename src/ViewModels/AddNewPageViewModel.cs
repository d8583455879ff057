/*
 * Lets the user pick the kind of document to add, and sends each choice to SelfVerifiedPage under
 * the "AuthenticationType" key, which is the key DocumnetDataViewModel reads. OnNavigatingTo runs
 * on arrival and checks which origin key the caller passed. It then shows or hides the certified
 * and non-certified frames and records the origin in static flags on Helepers.CommonModel. Cancel
 * later reads those same flags to return to the wallet, files or recent documents page, and falls
 * back to LandingPage. Every command checks IsLoading first, so a tap made while one of these
 * navigations is pending does nothing.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Prism.Navigation;
using Cytanix.Views;

namespace Cytanix.ViewModels
{
    public class AddNewPageViewModel : BaseViewModel, INavigationAware
    {

        public ICommand CancelClicked { get; set; }
        public ICommand SelfVerificationClicked { get; set; }
        public ICommand CytanixCertifiedClicked { get; set; }
        public ICommand OrganisationIssuedClicked { get; set; }

        public ICommand NonCertifiedFilesClicked { get; set; }


        public bool _IsFramesVisible = false;
        /// <summary>
        /// Shows the certified-type frames. It is true for every origin except the files page.
        /// </summary>
        public bool IsFramesVisible
        {
            get
            {
                return _IsFramesVisible;
            }
            set
            {
                SetProperty(ref _IsFramesVisible, value);
            }
        }

        public bool _IsNonCertifiedFrameVisible = false;
        /// <summary>
        /// Shows the non-certified frame. It is true for every origin except the wallet page.
        /// </summary>
        public bool IsNonCertifiedFrameVisible
        {
            get
            {
                return _IsNonCertifiedFrameVisible;
            }
            set
            {
                SetProperty(ref _IsNonCertifiedFrameVisible, value);
            }
        }

        public bool _IsCytanixCerifitedEnable = false;
        public bool IsCytanixCerifitedEnable
        {
            get
            {
                return _IsCytanixCerifitedEnable;
            }
            set
            {
                SetProperty(ref _IsCytanixCerifitedEnable, value); 
            }
        }

        public bool _IsOrganisationIssuedEnabled = false;
        public bool IsOrganisationIssuedEnabled
        {
            get
            {
                return _IsOrganisationIssuedEnabled;
            }
            set
            {
                SetProperty(ref _IsOrganisationIssuedEnabled,value); 
            }
        }

        /// <summary>
        /// Each command runs its method with no parameter, and the methods read all their state
        /// from this view model and CommonModel.
        /// </summary>
        public AddNewPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            CancelClicked = new Command(Cancel);
            SelfVerificationClicked = new Command(SelfVerification);
            CytanixCertifiedClicked = new Command(CytanixCertified);
            OrganisationIssuedClicked = new Command(OrganizationIssued);
            NonCertifiedFilesClicked = new Command(NonCertified);
        }


        /// <summary>
        /// The origin flags are static, so they outlive this view model and keep whatever the last
        /// OnNavigatingTo set. App.SelectedFromPage is set to a matching label before each return
        /// navigation.
        /// </summary>
        public async void Cancel()
        {
            if (!IsLoading)
            {
                // The flags are tested in the order wallet, files, recent documents. If more than
                // one is true, the first match wins.
                if (Helepers.CommonModel.IsFromWalletPage)
                {
                    App.SelectedFromPage = "Wallet";
                    IsLoading = true;
                    await _navigationService.NavigateAsync("WalletPage");
                    IsLoading = false;
                }
                else if (Helepers.CommonModel.IsFromFilesPage)
                {
                    IsLoading = true;
                    App.SelectedFromPage = "files";
                    await _navigationService.NavigateAsync("MyFiles");
                    IsLoading = false;
                }
                else if(Helepers.CommonModel.IsFromRecentDocs)
                {
                    IsLoading = true;
                    App.SelectedFromPage = "RecentDocs";
                    await _navigationService.NavigateAsync("RecentDocs");
                    IsLoading = false;
                }
                else
                {
                    // With no origin flag set, for example after the default branch of
                    // OnNavigatingTo, Cancel goes to the landing page.
                    await _navigationService.NavigateAsync("LandingPage");
                }

            }
        }

        /// <summary>
        /// Only this method and NonCertified record selectedType in CommonModel. The two certified
        /// commands leave it at whatever it held before.
        /// </summary>
        public async void SelfVerification()
        {
            if (!IsLoading)
            {
                Helepers.CommonModel.selectedType = "SelfVerification";
                IsLoading = true;
                // The enum is sent as an int. The receiving view model converts it back with
                // Convert.ToInt16 and compares it against the same enum.
                var navParams = new NavigationParameters { { "AuthenticationType", (int)Helepers.Enums.AuthenticationType.SelfVerified } };
                await _navigationService.NavigateAsync("SelfVerifiedPage", navParams);
                IsLoading = false;

            }

        }

        public async void CytanixCertified()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                var navParams = new NavigationParameters { { "AuthenticationType", (int)Helepers.Enums.AuthenticationType.CytanixCertified } };
                await _navigationService.NavigateAsync("SelfVerifiedPage", navParams);
                IsLoading = false;
            }
        }

        public async void OrganizationIssued()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                var navParams = new NavigationParameters { { "AuthenticationType", (int)Helepers.Enums.AuthenticationType.OrganizationIssued } };
                await _navigationService.NavigateAsync("SelfVerifiedPage", navParams);
                IsLoading = false;
            }
        }

        /// <summary>
        /// Choosing this type makes the data page show a folder picker and hide the expiry date and
        /// its checkbox.
        /// </summary>
        public async void NonCertified()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                Helepers.CommonModel.selectedType = "NonCertified";
                var navParams = new NavigationParameters { { "AuthenticationType", (int)Helepers.Enums.AuthenticationType.NonCertified } };
                await _navigationService.NavigateAsync("SelfVerifiedPage", navParams);
                IsLoading = false;
            }
           
        }

        /// <summary>
        /// The keys are tested in order and only their presence matters, not their values.
        /// "IsFromMyFiesPage" must match the caller's spelling exactly. The wallet branch leaves
        /// IsFromFilesPage unchanged, and every other branch sets all three flags.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("IsFromWalletPage"))
            {
                IsFramesVisible = true;
                IsNonCertifiedFrameVisible = false;
                Helepers.CommonModel.IsFromWalletPage = true;
                Helepers.CommonModel.IsFromRecentDocs = false;
            }
            else if(parameters.ContainsKey("IsFromMyFiesPage"))
            {
                IsFramesVisible = false;
                IsNonCertifiedFrameVisible = true;
                Helepers.CommonModel.IsFromWalletPage = false;
                Helepers.CommonModel.IsFromFilesPage = true;
                Helepers.CommonModel.IsFromRecentDocs = false;
            }
            else if(parameters.ContainsKey("IsFromRecentDocs"))
            {
                IsFramesVisible = true;
                IsNonCertifiedFrameVisible = true;
                Helepers.CommonModel.IsFromWalletPage = false;
                Helepers.CommonModel.IsFromFilesPage = false;
                Helepers.CommonModel.IsFromRecentDocs = true;
            }
            else
            {
                // No origin key: both frame groups show, and all origin flags are cleared so
                // Cancel will go to LandingPage.
                IsFramesVisible = true;
                IsNonCertifiedFrameVisible = true;
                Helepers.CommonModel.IsFromWalletPage = false;
                Helepers.CommonModel.IsFromFilesPage = false;
                Helepers.CommonModel.IsFromRecentDocs = false;
            }
        }
    }
}
