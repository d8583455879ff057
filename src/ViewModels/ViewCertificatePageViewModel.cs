/*
 * Shows one stored asset for the selected id and offers actions on it. BindData runs from the
 * constructor and reads App.UserId and App.SelectedCertificateId. It copies the first returned
 * asset into display fields and picks a web view or an image view by file extension and platform.
 * The commands then act on that loaded Assets object. The info and share panels change the dimming
 * of the page, and delete and back return to a page chosen from App.SelectedFromPage and
 * CommonModel.selectedType. Edit and move pass the asset on to DocumnetData, and
 * CommonModel.IsFromWalletPage decides whether a sent-email notice shows first.
 */
using Cytanix.Helepers;
using Cytanix.Interfaces;
using Cytanix.Models;
using Cytanix.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
namespace Cytanix.ViewModels
{
    public class ViewCertificatePageViewModel : BaseViewModel, INavigatedAware
    {

        #region public property decleration
        public List<AssetsDto> _lstassetDto;
        /// <summary>
        /// Result of the asset lookup; only its first element is used.
        /// </summary>
        public List<AssetsDto> lstasset { get { return _lstassetDto; } set { SetProperty(ref _lstassetDto, value); } }

        public AssetsDto _assets;
        /// <summary>
        /// Asset shown on the page. Edit and Move read it and need it to be non-null.
        /// </summary>
        public AssetsDto Assets { get { return _assets; } set { SetProperty(ref _assets, value); } }

        public bool _IsInfoVisible;
        public bool IsInfoVisible { get { return _IsInfoVisible; } set { SetProperty(ref _IsInfoVisible, value); } }

        public string _CertificateName;
        public string CertificateName { get { return _CertificateName; } set { SetProperty(ref _CertificateName, value); } }

        public string _IssuerName;
        public string IssuerName { get { return _IssuerName; } set { SetProperty(ref _IssuerName, value); } }

        public string _IssuerDate;
        public string IssuerDate { get { return _IssuerDate; } set { SetProperty(ref _IssuerDate, value); } }

        public string _DocType;
        public string DocType { get { return _DocType; } set { SetProperty(ref _DocType, value); } }

        public string _AuthenticationType;
        public string AuthenticationType { get { return _AuthenticationType; } set { SetProperty(ref _AuthenticationType, value); } }

        /// <summary>
        /// White at an opacity of 1 is the undimmed state; the info and share panels replace both
        /// values.
        /// </summary>
        public Color _GridBackgroundColor = Color.White;
        public Color GridBackgroundColor { get { return _GridBackgroundColor; } set { SetProperty(ref _GridBackgroundColor, value); } }

        public bool _EditDeleteGridVisible;
        /// <summary>
        /// The edit/delete actions start visible from the constructor, and BindData may hide them.
        /// </summary>
        public bool EditDeleteGridVisible { get { return _EditDeleteGridVisible; } set { SetProperty(ref _EditDeleteGridVisible, value); } }

        public bool _ShareGridVisible;
        public bool ShareGridVisible { get { return _ShareGridVisible; } set { SetProperty(ref _ShareGridVisible, value); } }

        public string _UploadedFilePath;
        public string UploadedFilePath { get { return _UploadedFilePath; } set { SetProperty(ref _UploadedFilePath, value); } }
        public ICommand InfoButtonClicked { get; set; }

        public ICommand CloseTapped { get; set; }

        public ICommand BackClicked { get; set; }

        public ICommand ShareTapped { get; set; }

        public ICommand SendViaEmailTapped { get; set; }

        public ICommand DeleteTapped { get; set; }

        public ICommand EditTapped { get; set; }

        public ICommand LinkedInTapped { get; set; }
        public ICommand CopyText { get; set; }

        public bool SuccessMessageVisible { get { return _SuccessMessageVisible; } set { SetProperty(ref _SuccessMessageVisible, value); } }

        public string EmailSuccessMessage { get { return _EmailSuccessMessage; } set { SetProperty(ref _EmailSuccessMessage, value); } }

        public bool _SuccessMessageVisible;

        public bool _IsWebViewVisible;

        public string _EmailSuccessMessage;

        public bool IsWebViewVisible { get { return _IsWebViewVisible; } set { SetProperty(ref _IsWebViewVisible, value); } }

        public bool _IsImageVisible;

        public bool IsImageVisible { get { return _IsImageVisible; } set { SetProperty(ref _IsImageVisible, value); } }


        public string _DocumnetUrl;
        /// <summary>
        /// certificatePath of the asset. CopyUrl copies this value, and DocumnetUrl mirrors it.
        /// </summary>
        public string url { get; set; }

        public string DocumnetUrl { get { return _DocumnetUrl; } set { SetProperty(ref _DocumnetUrl, value); } }

        public ICommand MoveFile { get; set; }

        public bool _IsFromWallet;
        /// <summary>
        /// BindData sets exactly one of these two flags; both stay false when no asset was found.
        /// </summary>
        public bool IsFromWallet { get { return _IsFromWallet; } set { SetProperty(ref _IsFromWallet, value); } }

        public bool _IsFromFiles;
        public bool IsFromFiles { get { return _IsFromFiles; } set { SetProperty(ref _IsFromFiles, value); } }

        public double _Gridopactity = 1;
        public double Gridopactity { get { return _Gridopactity; } set { SetProperty(ref _Gridopactity, value); } }

        #endregion
        #region public Methods
        public ViewCertificatePageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InfoButtonClicked = new Command(CertificateInfo);
            CloseTapped = new Command(CloseDetailsTab);
            BackClicked = new Command(Back);
            ShareTapped = new Command(share);
            DeleteTapped = new Command(Delete);
            SendViaEmailTapped = new Command(ShareViaEmail);
            EditTapped = new Command(Edit);
            LinkedInTapped = new Command(LinkedIn);
            CopyText = new Command(CopyUrl);
            MoveFile = new Command(Move);
            EditDeleteGridVisible = true;
            BindData();
        }

        /// <summary>
        /// Dims the page to black at half opacity, then opens the info panel. The IsLoading check
        /// skips the action while another action is loading.
        /// </summary>
        public void CertificateInfo()
        {
            if (!IsLoading)
            {
                GridBackgroundColor = Color.FromHex("#000000");
                Gridopactity = 0.5;
                IsLoading = true;
                IsInfoVisible = true;
                IsLoading = false;
            }
        }
        /// <summary>
        /// Closing the info panel keeps the page dimmed when the share panel is still open, and
        /// restores white at full opacity otherwise.
        /// </summary>
        public void CloseDetailsTab()
        {
            if (!IsLoading)
            {
                if (ShareGridVisible)
                {
                    GridBackgroundColor = Color.FromHex("#000000");
                    Gridopactity = 0.5;
                }
                else
                {
                    GridBackgroundColor = Color.White;
                    Gridopactity = 1;
                }
                IsLoading = true;
                IsInfoVisible = false;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Picks the return page in this order: a Wallet source page goes to the wallet, then files
        /// goes to MyFiles, then a SelfVerification type goes to the wallet, and any other case
        /// goes to MyFiles. The navigation is not awaited.
        /// </summary>
        public void Back()
        {
            if (App.SelectedFromPage == "Wallet")
                _navigationService.NavigateAsync(nameof(WalletPage));
            else if (App.SelectedFromPage == "files")
                _navigationService.NavigateAsync("MyFiles");
            else if (CommonModel.selectedType == "SelfVerification")
                _navigationService.NavigateAsync(nameof(WalletPage));
            else
                _navigationService.NavigateAsync("MyFiles");
        }

        /// <summary>
        /// Opens the share panel in place of the edit/delete panel and greys the background; the
        /// opacity is left as it is.
        /// </summary>
        public void share()
        {
            ShareGridVisible = true;
            EditDeleteGridVisible = false;
            IsInfoVisible = false;
            GridBackgroundColor = Color.FromHex("#A3A39F");
        }

        /// <summary>
        /// IsLoading stays true for as long as the navigation call takes.
        /// </summary>
        public async void ShareViaEmail()
        {
            IsLoading = true;
            await _navigationService.NavigateAsync(nameof(SendViaEmail));
            IsLoading = false;
        }

        /// <summary>
        /// Navigates away only when the response's success value is "true" in any letter case,
        /// using the same return-page order as Back. A success key with any other value shows an
        /// alert, and a response without the key leaves the page as it is.
        /// </summary>
        public async void Delete()
        {
            Dictionary<string, string> deleteResult = new Dictionary<string, string>();

            deleteResult =await ServiceBase.DeleteAssetById(App.UserId, App.SelectedCertificateId);
            if (deleteResult.ContainsKey("success"))
            {
                if (deleteResult["success"].ToLower()=="true")
                {
                    if (App.SelectedFromPage == "Wallet")
                        await _navigationService.NavigateAsync(nameof(WalletPage));
                    else if (App.SelectedFromPage == "files")
                        await _navigationService.NavigateAsync("MyFiles");
                    else if (CommonModel.selectedType == "SelfVerification")
                        await _navigationService.NavigateAsync(nameof(WalletPage));
                    else
                        await _navigationService.NavigateAsync("MyFiles");
                }
                else
                {
                    DisplayAlert("", "Something went wrong");
                    
                }
            }
            

        }

        /// <summary>
        /// This is async void, so the constructor does not wait for it. The asset lookup itself
        /// runs synchronously; only the delay in the email branch is awaited.
        /// </summary>
        public async void BindData()
        {
            IsLoading = true;
            lstasset = ServiceBase.GetAssetById(App.UserId, App.SelectedCertificateId);
            // With a null or empty result, Assets keeps its earlier value (null on first load),
            // and the display fields stay unset.
            if (lstasset != null && lstasset.Count > 0)
            {
                Assets = lstasset[0];
            }
            if (Assets != null)
            {
                // type 1 marks a wallet item, and every other value is treated as a file. The
                // authentication type is looked up by name in AuthenticationType, so a value with
                // no enum member gives a null name.
                if (Assets.type == (int)Helepers.Enums.FileUploadEnums.Wallet)
                    IsFromWallet = true;
                else
                    IsFromFiles = true;
                CertificateName = Assets.certificatename;
                IssuerName = Assets.issuer;
                IssuerDate = Assets.IssueDate;
                // The document type is a fixed label and is not read from the asset.
                DocType = "Professional Development";
                AuthenticationType = Enum.GetName(typeof(Helepers.Enums.AuthenticationType), Assets.authenticationtype);
                url = Assets.certificatePath;
                DocumnetUrl = url;
                // On Android, a file whose extension contains ".pdf" is opened through an online
                // document viewer address in the web view. Any other file goes to the image view
                // with its raw path.
                if (Device.OS == TargetPlatform.Android)
                {
                    if (Assets.extension.Contains(".pdf"))
                    {
                        UploadedFilePath = "http://docs.google.com/viewer?url=" + Assets.filepath;
                        IsWebViewVisible = true;
                        IsImageVisible = false;
                    }
                    else
                    {
                        UploadedFilePath = Assets.filepath;
                        IsWebViewVisible = false;
                        IsImageVisible = true;
                    }
                }
                else
                {
                    // On other platforms, a null file path leaves UploadedFilePath unset.
                    // Otherwise each backslash becomes a double forward slash, so "docs\cert.png"
                    // becomes "docs//cert.png". PDFs go to the web view without the viewer prefix.
                    if (Assets.filepath != null)
                    {
                        if (Assets.filepath.Contains("\\"))
                        {
                            UploadedFilePath = Assets.filepath.Replace("\\", "//");
                        }
                        else
                            UploadedFilePath = Assets.filepath;
                    }
                    if (Assets.extension.Contains(".pdf"))
                    {
                        IsWebViewVisible = true;
                        IsImageVisible = false;
                    }
                    else
                    {
                        IsWebViewVisible = false;
                        IsImageVisible = true;
                    }
    
                }

                // Loading ends here once an asset is shown; without an asset the flag stays set
                // until the end of the method.
                IsLoading = false;
            }
            // When true, the edit/delete actions appear at once. When false, a sent-to notice with
            // the user's email shows and the actions stay hidden for 10000 ms, after which the
            // timer restores them.
            if (CommonModel.IsFromWalletPage)
            {
                SuccessMessageVisible = false;
                ShareGridVisible = false;
                EditDeleteGridVisible = true;
            }
            else
            {
                SuccessMessageVisible = true;
                ShareGridVisible = false;
                EditDeleteGridVisible = false;
                EmailSuccessMessage = "File sent to " + CommonModel.UserEmailId;
                // The await keeps the method running for those ten seconds, so on this path the
                // IsLoading reset below runs only afterwards.
                await WaitAndExecute(10000, () => { SuccessMessageVisible = false; EditDeleteGridVisible = true; });
            }
            IsLoading = false;
        }

        /// <summary>
        /// Waits the given number of milliseconds, then runs the action as the continuation of the
        /// calling method.
        /// </summary>
        async Task WaitAndExecute(int milisec, Action actionToExecute)
        {
            await Task.Delay(milisec);
            actionToExecute.Invoke();
        }

        /// <summary>
        /// Passes the loaded asset and its type to DocumnetData. IsLoading blocks a second tap
        /// until the navigation call returns.
        /// </summary>
        public async void Edit()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                NavigationParameters parameter = new NavigationParameters();
                parameter.Add("AssetDto", Assets);
                parameter.Add("IsFrom", Assets.type);
                await _navigationService.NavigateAsync(nameof(DocumnetData), parameter);
                IsLoading = false;
            }
        }
        public async void LinkedIn()
        {
            await _navigationService.NavigateAsync(nameof(LinkedInPage));
        }
        /// <summary>
        /// Copies only a non-blank url. If no clipboard service is registered, the copy is skipped
        /// but the Copied alert still shows.
        /// </summary>
        public void CopyUrl()
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                DependencyService.Get<IClipboardService>()?.CopyToClipboard(url);
                DisplayAlert("", "Copied");
            }
        }

        /// <summary>
        /// Sets both the authentication type and the type of the shown asset to 1, then opens
        /// DocumnetData. The extra IsMoved parameter set to true is the only parameter that differs
        /// from Edit. The asset object is changed in place, so this page's Assets holds the new
        /// values as well.
        /// </summary>
        public async void Move()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                Assets.authenticationtype = 1;
                Assets.type = 1;
                NavigationParameters parameter = new NavigationParameters();
                parameter.Add("AssetDto", Assets);
                parameter.Add("IsFrom", Assets.type);
                parameter.Add("IsMoved", true);
                await _navigationService.NavigateAsync(nameof(DocumnetData), parameter);
                IsLoading = false;
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
        #endregion
    }
}
