/*
 * Backs the home screen: it shows a welcome line and storage usage, runs a six-image intro popup,
 * toggles a side menu and opens other pages. The constructor wires every command, sizes the popup
 * to the screen, shows the intro only when CommonModel.IsVerificationCode is true, and loads space
 * figures synchronously from the service. The intro step is read from the file name found in
 * ShowmingImage's text; Next and Back move between sc1.png and sc6.png and swap LabelText at set
 * steps. Most navigation commands share an IsLoading guard, and several record their source in
 * App.SelectedFromPage before navigating.
 */
using Cytanix.Helepers;
using Cytanix.Views;
using Newtonsoft.Json;
using Prism.Navigation;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class LandingPageViewModel : BaseViewModel
    {
        #region Properties:
        public string _UserName;
        public string UserName
        {
            get
            {
                return _UserName;
            }
            set
            {
                SetProperty(ref _UserName, value, "UserName");
            }
        }
        public string _lblAvailableSpace;
        public string lblAvailableSpace
        {
            get
            {
                return _lblAvailableSpace;
            }
            set
            {
                SetProperty(ref _lblAvailableSpace, value, "lblAvailableSpace");
            }
        }
        public double _Progress;
        public double Progress
        {
            get
            {
                return _Progress;
            }
            set
            {
                SetProperty(ref _Progress, value, "Progress");
            }
        }
        /// <summary>
        /// Raw strings from the space lookup, used to build lblAvailableSpace; each stays null when
        /// the reply lacks its key.
        /// </summary>
        public string TotalSpaces { get; set; }
        public string UsedSpaces { get; set; }
        public string AvailableSpaces { get; set; }
        public double _PopUpHeight;
        public double _PopUpWidth;
        public bool _IsMenuVisible;
        /// <summary>
        /// The intro starts on its first image; Back and Next find the current step by looking for
        /// a file name in this source's ToString() text.
        /// </summary>
        public ImageSource _ShowmingImage = ImageSource.FromFile("sc1.png");
        public string _LabelText = "You can add a new documnet to your wallet by choosing:";
        /// <summary>
        /// The constructor overwrites this default in both branches, from
        /// CommonModel.IsVerificationCode.
        /// </summary>
        public bool _PopUpIsVisible = true;

        #endregion
        #region Constructor:
        public LandingPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InfoButtonClicked = new Command(Info);
            AddNewClicked = new Command(AddNew);
            WalletTapped = new Command(Wallet);
            FilesTapped = new Command(Files);
            OnProfileNameClicked = new Command(ProfileAndSettings);
            PopUpCloseClicked = new Command(ClosePopUp);
            SkipIntroClicked = new Command(SkipIntro);
            BackClicked = new Command(Back);
            NextClicked = new Command(Next);
            settingsClicked = new Command(Settings);
            RecentDocsTapped = new Command(RecentDocs);
            MenuClicked = new Command(Menu);
            MenuBackClicked = new Command(MenuBack);
            CreditHistoryTapped = new Command(CreditHistory);
            PaymentHistoryTapped = new Command(PaymentHistory);
            ShareHistoryTapped = new Command(ShareHistory);
            // The popup takes the full screen size held by App.
            PopUpHeight = App.ScreenHeight;
            PopUpWidth = App.ScreenWidth;
            // Closing, skipping or finishing the intro clears this flag, so a landing page built
            // later opens without the popup.
            if (CommonModel.IsVerificationCode == true)
            {
                PopUpIsVisible = true;
            }
            else
            {
                PopUpIsVisible = false;
            }
            // With no stored username, UserName stays null.
            if (!string.IsNullOrWhiteSpace(App.Username))
            {
                UserName = "Welcome " + App.Username;
            }
            // Runs synchronously inside the constructor, so building the view model waits for it;
            // a null reply leaves the space fields and the label unset.
            var space = ServiceBase.GetSpaceDetails(App.UserId);
            if (space != null)
            {

                if (space.ContainsKey("usedspace"))
                {
                    if (Convert.ToDouble(space["usedspace"])!=0)
                    {
                        Progress = ((Convert.ToDouble(space["usedspace"])) / 100);
                    }
                    else
                    {
                        Progress = (Convert.ToDouble(space["usedspace"]));
                    }
                    UsedSpaces = space["usedspace"];
                }
                if (space.ContainsKey("totalspace"))
                {
                    TotalSpaces = space["totalspace"];
                }
                if (space.ContainsKey("availablespace"))
                {
                    AvailableSpaces = space["availablespace"];
                }
                // Built even when keys are missing, since a null string concatenates as empty: a
                // reply with only totalspace 500 gives " MB free of 500 MB".
                lblAvailableSpace = AvailableSpaces + " MB free of " + TotalSpaces + " MB";
            }
        }
        #endregion

        #region Commands:
        public ICommand InfoButtonClicked { get; set; }
        public ICommand AddNewClicked { get; set; }
        public ICommand WalletTapped { get; set; }
        public ICommand FilesTapped { get; set; }
        public ICommand OnProfileNameClicked { get; set; }
        public double PopUpHeight
        {
            get
            {
                return _PopUpHeight;
            }
            set
            {
                SetProperty(ref _PopUpHeight, value, "PopUpHeight");
            }
        }
        public double PopUpWidth
        {
            get
            {
                return _PopUpWidth;
            }
            set
            {
                SetProperty(ref _PopUpWidth, value, "PopUpWidth");
            }
        }
        public bool PopUpIsVisible
        {
            get
            {
                return _PopUpIsVisible;
            }
            set
            {
                SetProperty(ref _PopUpIsVisible, value, "PopUpIsVisible");
            }
        }
        public ICommand PopUpCloseClicked { get; set; }
        public ICommand SkipIntroClicked { get; set; }
        public ICommand BackClicked { get; set; }
        public ICommand NextClicked { get; set; }
        public ImageSource ShowmingImage
        {
            get
            {
                return _ShowmingImage;
            }
            set
            {
                SetProperty(ref _ShowmingImage, value, "ShowmingImage");
            }
        }

        public string LabelText
        {
            get
            {
                return _LabelText;
            }
            set
            {
                SetProperty(ref _LabelText, value, "LabelText");
            }
        }

        public ICommand settingsClicked { get; set; }
        public ICommand RecentDocsTapped { get; set; }
        public ICommand MenuClicked { get; set; }
        public ICommand MenuBackClicked { get; set; }
        public ICommand CreditHistoryTapped { get; set; }
        public ICommand PaymentHistoryTapped { get; set; }
        public ICommand ShareHistoryTapped { get; set; }
        public bool IsMenuVisible
        {
            get
            {
                return _IsMenuVisible;
            }
            set
            {
                SetProperty(ref _IsMenuVisible, value, "IsMenuVisible");
            }
        }
        /// <summary>
        /// These defaults match the closed-menu state that MenuBack restores.
        /// </summary>
        public Color _GridBackgroundColor = Color.White;
        public Color GridBackgroundColor
        {
            get
            {
                return _GridBackgroundColor;
            }
            set
            {
                SetProperty(ref _GridBackgroundColor, value, "GridBackgroundColor");
            }
        }
        public double _Gridopactity = 1;
        public double Gridopactity
        {
            get
            {
                return _Gridopactity;
            }
            set
            {
                SetProperty(ref _Gridopactity, value, "Gridopactity");
            }
        }
        #endregion

        #region Methods:
        public void Info()
        {
        }

        /// <summary>
        /// Records LandingPage as the source, then holds IsLoading until NavigateAsync completes so
        /// repeat taps are ignored.
        /// </summary>
        public async void AddNew()
        {
            if (!IsLoading)
            {
                App.SelectedFromPage = "LandingPage";
                IsLoading = true;
                await _navigationService.NavigateAsync("AddNewPage");
                IsLoading = false;
            }
        }
        /// <summary>
        /// Same guarded pattern as AddNew, recording Wallet as the source page.
        /// </summary>
        public async void Wallet()
        {
            if (!IsLoading)
            {
                App.SelectedFromPage = "Wallet";
                IsLoading = true;
                await _navigationService.NavigateAsync("WalletPage");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Here IsLoading is raised before the source is set to files; the order makes no
        /// difference since nothing runs between them.
        /// </summary>
        public async void Files()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                App.SelectedFromPage = "files";
                await _navigationService.NavigateAsync("MyFiles");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Settings goes to the same page in the same way; neither sets SelectedFromPage.
        /// </summary>
        public async void ProfileAndSettings()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ProfileAndSettingsPage");
                IsLoading = false;
            }
        }

        /// <summary>
        /// ClosePopUp and SkipIntro behave the same: the flag is cleared so the constructor won't
        /// show the intro again, then the popup hides.
        /// </summary>
        public void ClosePopUp()
        {
            CommonModel.IsVerificationCode = false;
            PopUpIsVisible = false;
        }

        public void SkipIntro()
        {
            CommonModel.IsVerificationCode = false;
            PopUpIsVisible = false;
        }
        /// <summary>
        /// Steps one image back, from sc2 to sc1 up to sc6 to sc5; on sc1, or if no name matches,
        /// nothing changes. The string assignments turn into file image sources through
        /// ImageSource's implicit conversion. LabelText is reset only where Next changes it: back
        /// to sc3 restores the first text, back to sc4 the wallet-sharing text, back to sc5 the
        /// File Folder text.
        /// </summary>
        public void Back()
        {
            if (!ShowmingImage.ToString().Contains("sc1.png"))
            {
                if (ShowmingImage.ToString().Contains("sc2.png"))
                {
                    ShowmingImage = "sc1.png";
                }
                else if (ShowmingImage.ToString().Contains("sc3.png"))
                {
                    ShowmingImage = "sc2.png";
                }
                else if (ShowmingImage.ToString().Contains("sc4.png"))
                {
                    ShowmingImage = "sc3.png";
                    LabelText = "You can add a new documnet to your wallet by choosing:";
                }
                else if (ShowmingImage.ToString().Contains("sc5.png"))
                {
                    ShowmingImage = "sc4.png";
                    LabelText = "Once a documnet has been added  to your Wallet, you may share with others, upload to social media, edit the account, or delete the document : ";
                }
                else if (ShowmingImage.ToString().Contains("sc6.png"))
                {
                    ShowmingImage = "sc5.png";
                    LabelText = "Follow the same steps to add non-verifiable documents to your File Folder by choosing:";
                }

            }
        }

        /// <summary>
        /// Moves forward from sc1 to sc5; leaving sc5 shows sc6, hides the popup and clears
        /// CommonModel.IsVerificationCode, so five taps from sc1 end the intro. On sc6, or any
        /// unmatched source, nothing happens.
        /// </summary>
        public void Next()
        {
            if (ShowmingImage.ToString().Contains("sc1.png"))
            {
                ShowmingImage = "sc2.png";
            }
            else if (ShowmingImage.ToString().Contains("sc2.png"))
            {
                ShowmingImage = "sc3.png";
            }
            else if (ShowmingImage.ToString().Contains("sc3.png"))
            {
                ShowmingImage = "sc4.png";
                LabelText = "Once a documnet has been added  to your Wallet, you may share with others, upload to social media, edit the account, or delete the document : ";
            }
            else if (ShowmingImage.ToString().Contains("sc4.png"))
            {
                ShowmingImage = "sc5.png";
                LabelText = "Follow the same steps to add non-verifiable documents to your File Folder by choosing:";
            }
            else if (ShowmingImage.ToString().Contains("sc5.png"))
            {
                ShowmingImage = "sc6.png";
                PopUpIsVisible = false;
                CommonModel.IsVerificationCode = false;
            }


        }

        /// <summary>
        /// Same target as ProfileAndSettings, with the same guard.
        /// </summary>
        public async void Settings()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                await _navigationService.NavigateAsync("ProfileAndSettingsPage");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Records RecentDocs as the source page before the guarded navigation.
        /// </summary>
        public async void RecentDocs()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                App.SelectedFromPage = "RecentDocs";
                await _navigationService.NavigateAsync("RecentDocs");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the menu and dims the page behind it with a black background at 0.2 opacity;
        /// MenuBack and the history commands restore white at full opacity.
        /// </summary>
        public void Menu()
        {
            IsMenuVisible = true;
            GridBackgroundColor = Color.Black;
            Gridopactity = 0.2;
        }

        public void MenuBack()
        {
            IsMenuVisible = false;
            GridBackgroundColor = Color.White;
            Gridopactity = 1;
        }
        /// <summary>
        /// NavigateAsync is not awaited, so the menu closes and the page is restored right away
        /// while navigation runs; the three history commands use no IsLoading guard and set no
        /// SelectedFromPage.
        /// </summary>
        public void CreditHistory()
        {
            _navigationService.NavigateAsync("CreditHistoryPage");
            IsMenuVisible = false;
            GridBackgroundColor = Color.White;
            Gridopactity = 1;
        }
        /// <summary>
        /// Same pattern as CreditHistory, opening PaymentHistoryPage.
        /// </summary>
        public void PaymentHistory()
        {
            _navigationService.NavigateAsync("PaymentHistoryPage");
            IsMenuVisible = false;
            GridBackgroundColor = Color.White;
            Gridopactity = 1;
        }
        /// <summary>
        /// Same pattern as CreditHistory, opening ShareHistoryPage.
        /// </summary>
        public void ShareHistory()
        {
            _navigationService.NavigateAsync("ShareHistoryPage");
            IsMenuVisible = false;
            GridBackgroundColor = Color.White;
            Gridopactity = 1;
        }
        #endregion
    }
}
