// Stand-in for Plugin.Media (the device's camera): the photo taken is an image file on this machine,
// asked for as the next input line.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class StoreCameraMediaOptions
    {
        public bool AllowCropping { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public bool IsCameraAvailable => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// Options are ignored here: Plugin.Media would save under Directory and Name and resize by
        /// PhotoSize; the chosen file is returned unchanged.
        /// </summary>
        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var path = await DeviceInput.AskForFile("Take a photo: type the path of an image (empty to cancel)");
            return path == null ? null : new MediaFile(path);
        }
    }
}
