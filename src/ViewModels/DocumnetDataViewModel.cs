/*
 * Collects a document's details (name, issuer, issue date, optional expiry date and target folder)
 * and packs them with file identifiers into a CertificatesDto. It checks the name with
 * ServiceBase.VerifyCertificateName, and if the name is free it passes the dto to
 * ReviewAndFinishPage. OnNavigatingTo must run first. It reads the AuthenticationType, IsFrom,
 * IsMoved and AssetDto parameters and decides whether the folder picker, expiry date and checkbox
 * show. It also loads the folder list and prefills the fields from an incoming asset. Upload later
 * reads all of that state, choosing FileUploadType from AuthenticationTypeId, or from UploadType
 * when that id matches none of the known types.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cytanix.ViewModels
{
    public class DocumnetDataViewModel : BaseViewModel, INavigationAware
    {

        public string _DocumentName;
        public string DocumentName
        {
            get
            {
                return _DocumentName;
            }
            set
            {
                SetProperty(ref _DocumentName, value);
            }
        }
        public string _IssuerName;
        public string IssuerName
        {
            get
            {
                return _IssuerName;
            }
            set
            {
                SetProperty(ref _IssuerName, value);
            }
        }
        public Color _DocumentNamePHColor;
        public Color DocumentNamePHColor
        {
            get
            {
                return _DocumentNamePHColor;
            }
            set
            {
                SetProperty(ref _DocumentNamePHColor, value);
            }
        }
        public Color _IssuerNamePHColor;
        public Color IssuerNamePHColor
        {
            get
            {
                return _IssuerNamePHColor;
            }
            set
            {
                SetProperty(ref _IssuerNamePHColor, value);
            }
        }

        /// <summary>
        /// The issue date defaults to the time the view model is created. OnNavigatingTo replaces
        /// it with a date parsed from an incoming asset.
        /// </summary>
        public DateTime _selectedDate = DateTime.Now;
        public DateTime selectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                SetProperty(ref _selectedDate, value);
            }
        }
        public ICommand BackClicked { get; set; }
        public ICommand CancelClicked { get; set; }
        public ICommand UploadClicked { get; set; }

        public ICommand CheckboxClicked { get; set; }

        /// <summary>
        /// LstAssets is created in OnNavigatingTo and holds the single incoming asset, and it is
        /// sent as the dto's assets. Without an AssetDto parameter it stays null.
        /// </summary>
        List<AssetsDto> LstAssets;
        AssetsDto assetsDto;
        /// <summary>
        /// Stays 0 until the navigation parameter or the incoming asset supplies a type.
        /// </summary>
        public int AuthenticationTypeId { get; set; }
        public bool _IsAddtoFolderVisible = false;
        public bool IsAddtoFolderVisible
        {
            get
            {
                return _IsAddtoFolderVisible;
            }
            set
            {
                SetProperty(ref _IsAddtoFolderVisible, value);
            }
        }
        /// <summary>
        /// certificateId, hash, fileName, fileraltivepath and PaymentId are copied from an incoming
        /// asset and passed unchanged into the dto. Without an asset they keep these defaults.
        /// </summary>
        public int certificateId = 0;
        /// <summary>
        /// Set from the IsFrom parameter. A value of 2 turns on the folder picker, and a nonzero
        /// value becomes FileUploadType when the authentication type is none of the four known
        /// ones.
        /// </summary>
        public int UploadType = 0;
        public string hash = string.Empty;

        /// <summary>
        /// The three certified types give 1 and NonCertified gives 2. Any other type gives
        /// UploadType if that is nonzero; otherwise FileUploadType keeps its previous value, which
        /// is 0 at first.
        /// </summary>
        public int FileUploadType { get; set; }

        public string FormattedDate = string.Empty;

        public List<string> _FoldersList;
        public List<string> FoldersList
        {
            get
            {
                return _FoldersList;
            }
            set
            {
                SetProperty(ref _FoldersList, value);
            }
        }
        public List<SubFolder> subFolders { get; set; }

        /// <summary>
        /// Holds a folder name with no trailing backslash, as bound from FoldersList or trimmed
        /// from the asset's folder path. "Select from List" is the placeholder and counts as no
        /// folder.
        /// </summary>
        public string _selectedFolder;
        public string selectedFolder
        {
            get
            {
                return _selectedFolder;
            }
            set
            {
                SetProperty(ref _selectedFolder, value);
            }
        }

        public bool _isfilesizeexceed;
        public bool isfilesizeexceed
        {
            get
            {
                return _isfilesizeexceed;
            }
            set
            {
                SetProperty(ref _isfilesizeexceed, value);
            }
        }
        public string fileName { get; set; }
        public string fileraltivepath { get; set; }

        public int PaymentId = 0;

        public DateTime _minimumDate = DateTime.Now;
        public DateTime minimumDate
        {
            get
            {
                return _minimumDate;
            }
            set
            {
                SetProperty(ref _minimumDate, value);
            }
        }

        public string FormattedExpiryDate = string.Empty;

        public bool IsFromMove = false;
        
        /// <summary>
        /// A null value, or a hidden expiry picker, means the dto carries an empty expiry string.
        /// </summary>
        public DateTime? SelectedExpiryDate { get; set; }

        public bool _IsExpiryDateVisible = true;
        public bool IsExpiryDateVisible
        {
            get
            {
                return _IsExpiryDateVisible;
            }
            set
            {
                SetProperty(ref _IsExpiryDateVisible, value);
            }
        }

        /// <summary>
        /// The assigned file name becomes the image source. Checkbox tells ticked from unticked by
        /// looking for the empty-box file name in this value's text.
        /// </summary>
        public ImageSource _CheckboxImage = "check_box_empty.png";
        public ImageSource CheckboxImage
        {
            get
            {
                return _CheckboxImage;
            }
            set
            {
                SetProperty(ref _CheckboxImage, value);
            }
        }

        public bool _isMessageVisible = false;
        public bool isMessageVisible
        {
            get
            {
                return _isMessageVisible;
            }
            set
            {
                SetProperty(ref _isMessageVisible, value);
            }
        }

        public bool _isExpiryDateSelected = false;
        public bool isExpiryDateSelected
        {
            get
            {
                return _isExpiryDateSelected;
            }
            set
            {
                SetProperty(ref _isExpiryDateSelected, value);
            }
        }

        public string _SelectedDocumentName;
        public string SelectedDocumentName
        {
            get
            {
                return _SelectedDocumentName;
            }
            set
            {
                SetProperty(ref _SelectedDocumentName, value);
            }
        }

        /// <summary>
        /// Hidden for NonCertified documents, which never show the expiry picker.
        /// </summary>
        public bool _CheckboxVisible = true;
        public bool CheckboxVisible
        {
            get
            {
                return _CheckboxVisible;
            }
            set
            {
                SetProperty(ref _CheckboxVisible, value);
            }
        }

        /// <summary>
        /// Only wires the commands. All data comes from OnNavigatingTo.
        /// </summary>
        public DocumnetDataViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            CancelClicked = new Command(Cancel);
            UploadClicked = new Command(Upload);
            CheckboxClicked = new Command(Checkbox);
        }

        public async void Back()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Cancel and Back both pop the page without saving anything.
        /// </summary>
        public async void Cancel()
        {
            await _navigationService.GoBackAsync();
        }

        void Checkbox()
        {
            if (CheckboxImage.ToString().Contains("check_box_empty.png"))
            {
                // Ticking hides the expiry date picker and shows the message. The expiry value
                // itself is kept for unticking; Upload sends none while the picker is hidden.
                CheckboxImage = "check_box.png";
                IsExpiryDateVisible = false;
                isMessageVisible = true;
            }
            else
            {
                CheckboxImage = "check_box_empty.png";
                IsExpiryDateVisible = true;
                isMessageVisible = false;
            }
        }

        public async void Upload()
        {

            // Returns at once while IsLoading is set.
            if (!IsLoading)
            {
                // Only the document name is required. A blank name turns its placeholder red and
                // stops the upload, while the issuer may be empty.
                if (string.IsNullOrWhiteSpace(DocumentName) == true)
                {
                    DocumentNamePHColor = Color.Red;
                }
                else
                {
                    // For example, a NonCertified id gives FileUploadType 2. An id of 0 with
                    // IsFrom 2 falls through to UploadType and also gives 2.
                    if (AuthenticationTypeId == (int)Enums.AuthenticationType.CytanixCertified || AuthenticationTypeId == (int)Enums.AuthenticationType.OrganizationIssued || AuthenticationTypeId == (int)Enums.AuthenticationType.SelfVerified)
                    {
                        FileUploadType = 1;
                    }
                    else if (AuthenticationTypeId == (int)Enums.AuthenticationType.NonCertified)
                    {
                        FileUploadType = 2;
                    }
                    else if (UploadType != 0)
                    {
                        FileUploadType = UploadType;
                    }
                    if (string.IsNullOrEmpty(DocumentName) == false)
                    {
                        // The issue date is sent as month/day/year text, for example 03/07/2024
                        // for 7 March 2024, with slashes whatever the device's culture.
                        FormattedDate = selectedDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        // With the picker hidden ("does not expire" ticked, or type 4) no expiry is sent.
                        var expirydate = IsExpiryDateVisible ? SelectedExpiryDate : null;
                        // With no expiry date, FormattedExpiryDate is sent empty.
                        if (expirydate != null)
                        {
                            FormattedExpiryDate = expirydate?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            FormattedExpiryDate = string.Empty;
                        }

                        // assets is null when no AssetDto parameter arrived. folder and folderpath
                        // are filled only by the branches below.
                        CertificatesDto certificatesDto = new CertificatesDto
                        {
                            certificatename = DocumentName,
                            issuer = IssuerName,
                            issueddate = FormattedDate,
                            expireddate = FormattedExpiryDate,
                            type = FileUploadType,
                            userid = App.UserId,
                            assets = LstAssets,

                            authenticationtype = AuthenticationTypeId,
                            certificateid = certificateId,
                            filehash = hash,
                            filename = fileName,
                            filerelativepath = fileraltivepath,

                            paymentid = PaymentId,
                            isfromMove = IsFromMove,

                        };
                        // With the picker shown and a real folder chosen, user 12 picking "Tax"
                        // gives folder "12\Tax" and folderpath "Tax\". With the picker hidden,
                        // neither is set.
                        if (IsAddtoFolderVisible == true && string.IsNullOrWhiteSpace(selectedFolder) == false && selectedFolder != "Select from List")
                        {
                            certificatesDto.folder = App.UserId + @"\" + selectedFolder;
                            certificatesDto.folderpath = selectedFolder + @"\";

                            // assetsDto is only set when an AssetDto parameter arrived; without
                            // one there is no asset to move.
                            if (assetsDto != null)
                                assetsDto.folderpath = selectedFolder + @"\";
                        }
                        else if (IsAddtoFolderVisible == true && string.IsNullOrWhiteSpace(selectedFolder) == true)
                        {
                            // A blank choice or the placeholder both fall back to the "MyFiles\"
                            // path, and folder stays unset.
                            if (assetsDto != null)
                                assetsDto.folderpath = "MyFiles" + @"\";
                            certificatesDto.folderpath = "MyFiles" + @"\";
                        }
                        else if (IsAddtoFolderVisible == true && string.IsNullOrEmpty(selectedFolder) == false && selectedFolder == "Select from List")
                        {
                            if (assetsDto != null)
                                assetsDto.folderpath = "MyFiles" + @"\";
                            certificatesDto.folderpath = "MyFiles" + @"\";
                        }

                        // A true result means the name is taken. The upload stops with a snackbar,
                        // the page stays open, and the dto is discarded.
                        if (await ServiceBase.VerifyCertificateName(App.UserId, certificatesDto.certificatename, certificatesDto.type, certificatesDto.certificateid, certificatesDto.folderpath) == true)
                        {
                            DisplayAlert("", "Certificate name already exists");
                        }
                        else
                        {
                            // The whole dto travels to the review page under the key
                            // "CertificateDto".
                            var navParams = new NavigationParameters { { "CertificateDto", certificatesDto } };

                            await _navigationService.NavigateAsync("ReviewAndFinishPage", navParams);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The order matters: AuthenticationType and IsFrom must be read before
        /// IsAddtoFolderVisible is tested, and that flag must be set before the folder list loads
        /// and before an asset's folder path is applied. Because this is async void, the asset
        /// fields are filled only after the folder fetch completes.
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("AuthenticationType"))
            {
                // SelectedDocumentName is the enum member's name for the id. Enum.GetName returns
                // null when no member has that value.
                AuthenticationTypeId = Convert.ToInt16(parameters["AuthenticationType"]);
                SelectedDocumentName = Enum.GetName(typeof(Cytanix.Helepers.Enums.AuthenticationType), AuthenticationTypeId);
            }

            // NonCertified documents get a folder picker but no expiry date or checkbox, so Upload
            // sends an empty expiry string for them.
            if (AuthenticationTypeId == (int)Enums.AuthenticationType.NonCertified)
            {
                IsAddtoFolderVisible = true;
                IsExpiryDateVisible = false;
                CheckboxVisible = false;
            }

            if (parameters.ContainsKey("IsFrom"))
            {
                UploadType = Convert.ToInt16(parameters["IsFrom"]);
            }

            // IsFrom 2 also shows the folder picker, whatever the authentication type.
            if (UploadType == 2)
            {
                IsAddtoFolderVisible = true;
            }

            // The IsMoved value is passed through to the dto as isfromMove.
            if (parameters.ContainsKey("IsMoved"))
            {
                IsFromMove = Convert.ToBoolean(parameters["IsMoved"]);
            }

            if (IsAddtoFolderVisible)
            {
                // The placeholder entry is inserted at position 0, with index -1. FoldersList
                // keeps only the display values, which is why Upload compares selectedFolder
                // against the literal placeholder text.
                subFolders = await ServiceBase.GetSubFolders(App.UserId, "MyFiles");
                subFolders.Insert(0, new SubFolder
                {
                    index = -1,
                    value = "Select from List",
                    selvalue = "Select from List"
                });
                FoldersList = (from s in subFolders select s.value).ToList();
            }

            if (parameters.ContainsKey("AssetDto"))
            {
                // A fresh list is created for every asset parameter, so LstAssets never holds more
                // than this one asset.
                assetsDto = new AssetsDto();
                LstAssets = new List<AssetsDto>();
                assetsDto = (AssetsDto)parameters["AssetDto"];
                assetsDto.userid = App.UserId;
                if (assetsDto != null)
                {
                    DocumentName = assetsDto.certificatename;
                    IssuerName = assetsDto.issuer;

                    try
                    {
                        if (assetsDto.IssueDate != null)
                        {
                            // The stored issue date arrives day first (dd/MM/yyyy); it is rebuilt month first for the
                            // invariant parse, for example "07/03/2024" (7 March) becomes "03-07-2024".
                            string day = assetsDto.IssueDate.Split('/')[0];
                            string year = assetsDto.IssueDate.Split('/')[2];
                            string month = assetsDto.IssueDate.Split('/')[1];
                            var monthFirstDate = month + "-" + day + "-" + year;
                            // Any failure here is swallowed, leaving the default date in place.
                            selectedDate = DateTime.Parse(monthFirstDate, CultureInfo.InvariantCulture);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // These identifiers are carried unchanged into the dto so the service can
                    // match the existing file.
                    certificateId = assetsDto.certificateid;
                    hash = assetsDto.filehash;
                    isfilesizeexceed = assetsDto.isfilesizeexceed;
                    fileName = assetsDto.filename;
                    fileraltivepath = assetsDto.filerelativepath;
                    // A null paymentid leaves PaymentId at its previous value, 0 at first.
                    if (assetsDto.paymentid != null)
                    {
                        PaymentId = (int)assetsDto.paymentid;
                    }

                    // The folder path is applied only when the picker is shown. Otherwise
                    // selectedFolder stays unset.
                    if (string.IsNullOrWhiteSpace(assetsDto.folderpath) == false && IsAddtoFolderVisible)
                    {
                        string folderPath = assetsDto.folderpath;
                        // Cuts at the last backslash, so "Tax\" becomes "Tax", which is the form
                        // Upload turns back into "Tax\".
                        selectedFolder = folderPath.Substring(0, folderPath.LastIndexOf('\\'));
                    }
                    // A type from the navigation parameter wins. The asset's type is used only
                    // when no parameter gave one.
                    if (AuthenticationTypeId == 0)
                    {
                        AuthenticationTypeId = assetsDto.authenticationtype;
                    }

                    if (assetsDto != null)
                    {
                        LstAssets.Add(assetsDto);
                    }
                }

                // An asset with no certificate name gets the current time as its issue date,
                // replacing any parsed date.
                if(assetsDto.certificatename == null)
                {
                    selectedDate = DateTime.Now;
                }

                // With a nonzero type on the asset, the displayed name is that of the type the
                // upload uses: the navigation parameter's, else the asset's.
                if (assetsDto.authenticationtype != 0)
                {
                    SelectedDocumentName = Enum.GetName(typeof(Cytanix.Helepers.Enums.AuthenticationType), AuthenticationTypeId);
                }
            }
        }
    }
}
