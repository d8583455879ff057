/*
 * A Xamarin.Forms page lets the user take a photo, crop it, save it to the album and pass it to
 * its view model. A tap initializes the media plugin, checks the camera, captures a small photo
 * and hands the result to SetPicture. SetPicture branches by platform. Android crops with no fixed
 * ratio and reads bytes from the saved album path; other platforms crop square and read bytes from
 * the original photo stream. Both branches fill ImagePath and ImageBytes, toggle IsLoading, then
 * call UploadViaCamera.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Cytanix.CustomControls;
using Cytanix.Interfaces;
using Cytanix.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarians.CropImage;

namespace Cytanix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfVerifiedPage : ContentPage
    {
        SelfVerifiedPageViewModel viewModel;
        byte[] ImageBytes;
        string ImagePath = string.Empty;

        public SelfVerifiedPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Read after InitializeComponent; if the binding context is not this view model type,
            // viewModel stays null and the tap handler does nothing.
            viewModel = BindingContext as SelfVerifiedPageViewModel;
        }
        public async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (viewModel != null)
                {
                    try
                    {
                        await CrossMedia.Current.Initialize();
                        // Both camera capture and photo picking must be supported; if either is
                        // missing, an alert is shown and no photo is taken.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await DisplayAlert("No Camera", ":( No camera available", "ok");
                            return;
                        }

                        // The file name is the UTC time down to the second, written with invariant
                        // culture, so it is always 14 digits followed by .jpg whatever the device
                        // locale.
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                        {
                            AllowCropping = true,
                            PhotoSize = PhotoSize.Small,
                            Directory = "Cytanix",
                            Name = $"{DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)}.jpg"
                        });

                        // A cancelled capture returns null and leaves the page unchanged.
                        if (file == null)
                            return;

                        SetPicture(file);
                    }
                    catch (Exception ex)
                    {
                        // Any failure from initializing or capturing shows the same generic alert
                        // through the view model.
                        viewModel.DisplayAlert("", "Upload Failed");
                    }

                }

            });
        }

        public async void SetPicture(MediaFile file)
        {
            string path = file.Path;
            try 
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    viewModel.IsLoading = true;
                    // If cropping fails, path keeps the original photo path.
                    var result = await CropImageService.Instance.CropImage(path);
                    if (result.IsSuccess)
                    {
                        path = result.FilePath;
                    }

                    IFilePathHelper filePathHelper = DependencyService.Get<IFilePathHelper>();
                    // From here on, path is the album copy returned by the helper.
                    path = filePathHelper.SaveImageToAlbum(path);


                    using (var sr = new StreamReader(file.Path))
                    {
                        ImagePath = path;
                        // On Android the bytes come from the saved (possibly cropped) image.
                        ImageBytes = filePathHelper.GetBytesFromImage(path);
                    }
                    viewModel.IsLoading = false;
                }
                else
                {
                    viewModel.IsLoading = true;
                    var result = await CropImageService.Instance.CropImage(path, ratio: CropRatioType.Square);
                    if (result.IsSuccess)
                    {
                        path = result.FilePath;
                    }

                    // Stops before saving when cropping left no path.
                    if (path == null)
                    {
                        return;
                    }
                    IFilePathHelper filePathHelper = DependencyService.Get<IFilePathHelper>();
                    path = filePathHelper.SaveImageToAlbum(path);
                    ImagePath = path;
                    using (var stream = file.GetStream())
                    {
                        // Here the bytes come from the original captured photo, not the cropped
                        // copy.
                        ImageBytes = ReadFully(stream);
                    }
                    viewModel.IsLoading = false;
                }
                // The upload receives the original MediaFile object.
                viewModel.UploadViaCamera(file);
            }
            catch (Exception ex)
            {
                // Resets the flag so a failure mid-way does not leave the loading state on.
                viewModel.IsLoading = false;
                viewModel.DisplayAlert("", "Upload Failed");
            }

        }

        public static byte[] ReadFully(Stream input)
        {
            // The buffer is sized from input.Length, so the stream must support Length. The loop
            // copies until Read returns 0; for a 50,000-byte stream, one read can fill the buffer
            // and the next one ends the loop.
            byte[] buffer = new byte[input.Length];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
