// Stand-ins for what the Android head registers with DependencyService: network check, snackbar,
// clipboard, file access, and the Facebook and Google sign-in screens (device and sign-in services).
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Cytanix.Interfaces;
using Cytanix.Models;
using Xamarin.Forms;

namespace Cytanix.Host
{
    // A real check of this machine's interfaces; loopback counts, as the server runs on this machine.
    public class NetworkConnection : INetworkConnection
    {
        public bool HaveNetworkConnection() =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
    }

    public class NotificationService : INotificationService
    {
        private readonly Phone phone;

        public NotificationService(Phone phone)
        {
            this.phone = phone;
        }

        public void ShowSnackbar(string message) => phone.Print($"snackbar: {message}");
    }

    public class ClipboardService : IClipboardService
    {
        private readonly Phone phone;

        public ClipboardService(Phone phone)
        {
            this.phone = phone;
        }

        public string Text { get; private set; }

        public void CopyToClipboard(string text)
        {
            Text = text;
            phone.Print($"clipboard: {text}");
        }
    }

    // The album is a folder under the machine's temporary folder.
    public class FilePathHelper : IFilePathHelper
    {
        public byte[] GetBytesFromImage(string imagePath) => File.ReadAllBytes(imagePath);

        public string SaveImageToAlbum(string filePath)
        {
            var album = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cytanix-album")).FullName;
            var saved = Path.Combine(album, Path.GetFileName(filePath));
            File.Copy(filePath, saved, true);
            return saved;
        }
    }

    // The provider's sign-in screen: the details it would return are asked for on the next input lines,
    // and handed back on the main thread after Login has returned, as the provider's callback is.
    public class FacebookManager : IFacebookManager
    {
        private readonly Phone phone;

        public FacebookManager(Phone phone)
        {
            this.phone = phone;
        }

        public async void Login(Action<FacebookUserModel, string> onLoginComplete)
        {
            await Task.Yield();
            var user = new FacebookUserModel
            {
                FirstName = await phone.Ask("Facebook sign-in: first name?"),
                LastName = await phone.Ask("Facebook sign-in: last name?"),
                Email = await phone.Ask("Facebook sign-in: email?")
            };
            user.Id = user.Token = Guid.NewGuid().ToString("N");
            user.Details = user.Details;
            onLoginComplete(user, string.Empty);
        }
    }

    public class GoogleManager : IGoogleManager
    {
        private readonly Phone phone;

        public GoogleManager(Phone phone)
        {
            this.phone = phone;
        }

        public async void Login(Action<GoogleUser, string> OnLoginComplete)
        {
            await Task.Yield();
            var user = new GoogleUser
            {
                Name = await phone.Ask("Google sign-in: name?"),
                Email = await phone.Ask("Google sign-in: email?")
            };
            user.Details = user.Details;
            OnLoginComplete(user, string.Empty);
        }

        public void Logout()
        {
        }
    }
}
