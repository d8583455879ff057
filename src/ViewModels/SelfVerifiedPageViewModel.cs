/*
 * Lets the user pick a PDF or JPEG file, or supply a camera image, and uploads it as multipart
 * form data. On success it opens DocumnetData with the returned asset and the authentication type.
 * OnNavigatingTo sets AuthenticationType and its enum name from the incoming parameters, and both
 * upload paths forward that value. uploadFile first runs CheckPermissionsAsync, which asks for
 * storage or photo access depending on the platform, then checks the file's name, extension and
 * size before posting. Back and Cancel return to AddNewPage with a flag saying whether the flow
 * began from the wallet or files page. Exceptions during an upload are sent to App Center Crashes
 * with page and region labels and shown as "Upload Failed".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using Cytanix.Helepers;
using Cytanix.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    public class SelfVerifiedPageViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Read from the UPLOAD_BASE_URL environment variable on every access, falling back to a
        /// built-in development address. The value must end with "/" because the request path is
        /// relative: with a base that lacks the trailing slash, Uri resolution replaces the base's
        /// last segment instead of appending to it.
        /// </summary>
        private static string UploadBaseUrl => Environment.GetEnvironmentVariable("UPLOAD_BASE_URL") ?? "https://dev-api.example/api/";

        public string _SelectedAuthenticationName;

        public ICommand BackClicked
        {
            get; set;

        }
        public ICommand CancelClicked
        {
            get; set;

        }

        public ICommand UploadFileClicked
        {
            get; set;

        }
        /// <summary>
        /// Set from navigation and passed unchanged to DocumnetData by both upload paths.
        /// </summary>
        public int AuthenticationType { get; set; }

        public string SelectedAuthenticationName
        {
            get { return this._SelectedAuthenticationName; }
            set { SetProperty(ref _SelectedAuthenticationName, value); }
        }

        public SelfVerifiedPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            BackClicked = new Command(Back);
            CancelClicked = new Command(Cancel);
            UploadFileClicked = new Command(uploadFile);


        }

        /// <summary>
        /// CommonModel.IsFromWalletPage is checked first, so when both flags are set the wallet
        /// flag wins and only that one is sent.
        /// </summary>
        public async void Back()
        {
            if (!IsLoading)
            {

                if (CommonModel.IsFromWalletPage)
                {
                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("IsFromWalletPage", true);
                    await _navigationService.NavigateAsync("AddNewPage", parameters);
                    IsLoading = false;
                }
                else if (CommonModel.IsFromFilesPage)
                {

                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    // Dictionary lookups are exact, so whatever reads this parameter must use this
                    // key as spelled here.
                    parameters.Add("IsFromMyFiesPage", true);
                    await _navigationService.NavigateAsync("AddNewPage", parameters);
                    IsLoading = false;
                }

                else
                {
                    IsLoading = true;
                    await _navigationService.NavigateAsync("AddNewPage");
                    IsLoading = false;
                }
            }
        }
        /// <summary>
        /// Does the same as Back; both commands lead to the same AddNewPage navigation.
        /// </summary>
        public async void Cancel()
        {
            if (!IsLoading)
            {
                if (CommonModel.IsFromWalletPage)
                {
                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("IsFromWalletPage", true);
                    await _navigationService.NavigateAsync("AddNewPage", parameters);
                    IsLoading = false;
                }
                else if (CommonModel.IsFromFilesPage)
                {

                    IsLoading = true;
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("IsFromMyFiesPage", true);
                    await _navigationService.NavigateAsync("AddNewPage", parameters);
                    IsLoading = false;
                }
                else
                {
                    IsLoading = true;
                    await _navigationService.NavigateAsync("AddNewPage");
                    IsLoading = false;
                }
            }
        }


        /// <summary>
        /// Runs the whole file path: permission, picker, name and type checks, size limit, upload,
        /// then navigation or an alert. Any exception, including one from the picker or the
        /// network, goes to the catch.
        /// </summary>
        public async void uploadFile()
        {

            try
            {
                // CheckPermissionsAsync clears IsLoading in its finally block, so the busy state
                // is off while the picker is open and is set again just before the upload.
                IsLoading = true;
                if (await CheckPermissionsAsync())
                {
                    // A null result means the user closed the picker; nothing is shown, and
                    // IsLoading is cleared at the end of the try.
                    FileData fileData = await CrossFilePicker.Current.PickFile();
                    if (fileData != null)
                    {
                        byte[] bytes = fileData.DataArray;
                        var name = fileData.FileName;
                        var filePath = fileData.FilePath;
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            // Falls back to the last path segment; for example,
                            // "/storage/docs/id.pdf" gives "id.pdf".
                            name = filePath.Split('/').Last();
                        }

                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            // The name's own extension is tested, whatever its case: "A.PDF" is
                            // accepted and "x.pdf.png" is rejected.
                            if (name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || name.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                            {
                                if (bytes != null)
                                {
                                    // The size in megabytes with its fraction, so a 2.9 MB file
                                    // (3,040,870 bytes) is rejected.
                                    var sizeInMegabytes = bytes.Length / 1024.0 / 1024;
                                    // The limit is strict: exactly 2,097,152 bytes works out to
                                    // 2.0 and passes, and one byte more fails.
                                    if (sizeInMegabytes > 2)
                                    {
                                        IsLoading = false;
                                        DisplayAlert("Error", "File size should be lessthan 2MB");
                                        return;
                                    }
                                }
                                // A null or empty DataArray gets the "Can't read" alert.
                                if (bytes != null && bytes.Length > 0)
                                {
                                    IsLoading = true;
                                    var imageContent = new StreamContent(new System.IO.MemoryStream(bytes));
                                    // The part is named "image" for PDF files too and carries the
                                    // picked name as its file name; this path sets no content type
                                    // on the part.
                                    imageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                                    {
                                        Name = "image",
                                        FileName = name
                                    };

                                    Asset uploadResult;
                                    // A new HttpClient is created for each upload. The using
                                    // blocks dispose it and the multipart content, and
                                    // imageContent with that content, once the response body is
                                    // read.
                                    using (HttpClient httpClient = new HttpClient())
                                    using (MultipartFormDataContent requestContent = new MultipartFormDataContent())
                                    {
                                        requestContent.Add(imageContent);
                                        httpClient.BaseAddress = new System.Uri(UploadBaseUrl);
                                        // The token and user id come from App and go in the query
                                        // string, not in headers; type is the literal 2.
                                        string requestUri = $"upload/mobileupload?token={App.AccessToken}" + "&" + $"userid={App.UserId}" + "&" + $"type={2}";
                                        var httpResponseMessage = await httpClient.PostAsync(requestUri, requestContent);
                                        var responseString = await httpResponseMessage.Content.ReadAsStringAsync();
                                        uploadResult = JsonConvert.DeserializeObject<Asset>(responseString);
                                    }
                                    // Success is compared to "true" ignoring case. A null Success
                                    // throws here and ends in the catch's "Upload Failed" alert.
                                    if (uploadResult != null && uploadResult.Success.ToLower() == "true")
                                    {
                                        // The returned asset is tagged with the current user
                                        // before it is passed on.
                                        uploadResult.objAssets.userid = App.UserId;
                                        NavigationParameters parameters = new NavigationParameters();
                                        parameters.Add("AssetDto", uploadResult.objAssets);
                                        parameters.Add("AuthenticationType", AuthenticationType);
                                        await _navigationService.NavigateAsync("DocumnetData", parameters);
                                    }
                                    else
                                    {

                                        DisplayAlert("", "Upload Failed");
                                    }
                                    IsLoading = false;
                                }
                                else
                                {
                                    DisplayAlert("", "Can't read this file/Image");
                                }
                            }
                            else
                            {
                                DisplayAlert("", "Select only pdf and jpg images");
                            }
                        }
                        else
                        {
                            DisplayAlert("", "Upload only pdf and jpg images");
                        }
                    }



                }
                // Reached after every path that throws nothing, including a closed picker and each
                // alert branch, so the busy state ends there too.
                IsLoading = false;

            }
            catch (Exception ex)
            {
                IsLoading = false;
                var properties = new Dictionary<string, string>
                 {
                     { "Page", "selfVerifiedPageViewModel" },
                     { "Region:", "While Uploading files" }
                 };
                Crashes.TrackError(ex, properties);
                DisplayAlert("", "Upload Failed");
            }

        }

        /// <summary>
        /// Camera counterpart of uploadFile. No permission, type or size checks run here, so the
        /// caller supplies a ready MediaFile and does any camera permission check.
        /// </summary>
        public async void UploadViaCamera(MediaFile mediaFile)
        {
            try
            {
                IsLoading = true;
                // The media stream is read while the request is sent, and disposed with the
                // request content once the response is read.
                var imageContent = new StreamContent(mediaFile.GetStream());
                imageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = "image",
                    FileName = $"CameraUpload.jpg"
                };

                // Unlike the file path, this part states its content type, and its file name is
                // always CameraUpload.jpg.
                imageContent.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");

                Asset uploadResult;
                using (HttpClient httpClient = new HttpClient())
                using (MultipartFormDataContent requestContent = new MultipartFormDataContent())
                {
                    requestContent.Add(imageContent);
                    httpClient.BaseAddress = new System.Uri(UploadBaseUrl);

                    string requestUri = $"upload/mobileupload?token={App.AccessToken}" + "&" + $"userid={App.UserId}" + "&" + $"type={2}";
                    var httpResponseMessage = await httpClient.PostAsync(requestUri, requestContent);
                    var responseString = await httpResponseMessage.Content.ReadAsStringAsync();
                    uploadResult = JsonConvert.DeserializeObject<Asset>(responseString);
                }
                // Same success test as uploadFile; objAssets is forwarded as deserialized, without
                // setting userid.
                if (uploadResult != null && uploadResult.Success.ToLower() == "true")
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("AssetDto", uploadResult.objAssets);
                    parameters.Add("AuthenticationType", AuthenticationType);
                    await _navigationService.NavigateAsync("DocumnetData", parameters);

                }
                else
                {

                    DisplayAlert("", "Upload Failed");
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                var properties = new Dictionary<string, string>
                 {
                     { "Page", "selfVerifiedPageViewModel" },
                     { "Region:", "While upload image via camera" }
                 };
                Crashes.TrackError(ex, properties);
                DisplayAlert("", "Upload Failed");
            }
        }



        /// <summary>
        /// Returns true only when the permission ends as Granted. Android asks for Storage and
        /// other platforms for Photos. A status other than Granted or Unknown shows a denied alert,
        /// while Unknown and any exception return false with no alert.
        /// </summary>
        public async Task<bool> CheckPermissionsAsync()
        {

            try
            {
                // The finally block clears IsLoading on every exit, including the true return.
                IsLoading = true;

                PermissionStatus status;
                if (Device.OS == TargetPlatform.Android)
                {
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    if (status != PermissionStatus.Granted)
                    {
                        // The rationale alert is shown before the request, and the request runs
                        // whether or not the alert was shown.
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage))
                        {
                            DisplayAlert("Xamarin.Forms Sample", "Storage permission is needed for file picking");

                        }

                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                        // If the result lacks the key, status keeps the value from the earlier
                        // check.
                        if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                            status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                    }

                    if (status == PermissionStatus.Granted)
                    {
                        return true;
                    }

                    else if (status != PermissionStatus.Unknown)
                    {
                        DisplayAlert("Xamarin.Forms Sample", "Storage permission was denied.");

                    }
                    else if (status == PermissionStatus.Denied)
                    {
                        DisplayAlert("", "Storage permission was denied.");

                    }


                }
                else
                {

                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Photos);

                    if (status != PermissionStatus.Granted)
                    {
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Photos))
                        {
                            DisplayAlert("Xamarin.Forms Sample", "Storage permission is needed for file picking");

                        }

                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Photos);

                        if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Photos))
                            status = results[Plugin.Permissions.Abstractions.Permission.Photos];
                    }

                    if (status == PermissionStatus.Granted)
                    {
                        return true;
                    }

                    else if (status != PermissionStatus.Unknown)
                    {
                        DisplayAlert("Cytanix", "File access permission was denied.");

                    }
                    else if (status == PermissionStatus.Denied)
                    {
                        DisplayAlert("", "File access permission was denied.");

                    }
                }

                IsLoading = false;
                return false;

            }
            catch (Exception ex)
            {
                IsLoading = false;
                return false;


            }
            finally
            {
                IsLoading = false;
            }


        }

        /// <summary>
        /// Same flow for the Camera permission on every platform, with no platform branch. There is
        /// no finally block, so the Granted return leaves IsLoading true for the caller to clear;
        /// the false returns clear it.
        /// </summary>
        public async Task<bool> CheckCameraPermissionsAsync()
        {
            try
            {
                IsLoading = true;
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);

                if (status != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Camera))
                    {
                        DisplayAlert("Xamarin.Forms Sample", "Storage permission is needed for file picking");

                    }

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);

                    if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Camera))
                        status = results[Plugin.Permissions.Abstractions.Permission.Camera];
                }

                if (status == PermissionStatus.Granted)
                {
                    return true;
                }

                else if (status != PermissionStatus.Unknown)
                {
                    DisplayAlert("Xamarin.Forms Sample", "Camera permission was denied.");

                }
                else if (status == PermissionStatus.Denied)
                {
                    DisplayAlert("", "Camera permission was denied.");

                }
                IsLoading = false;

                return false;
            }
            catch (Exception ex)
            {

                IsLoading = false;
                return false;

            }
        }

        /// <summary>
        /// Convert.ToInt16 accepts any convertible value, such as a boxed int 1 or the string "1",
        /// and throws outside the short range. Enum.GetName returns null when no member has the
        /// value, which leaves SelectedAuthenticationName null.
        /// </summary>
        public  void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("AuthenticationType"))
            {
                AuthenticationType = Convert.ToInt16(parameters["AuthenticationType"]);

                SelectedAuthenticationName = Enum.GetName(typeof(Helepers.Enums.AuthenticationType), AuthenticationType);
            }
        }
    }
}
