// Stand-in for Plugin.FilePicker (device): the file chosen is a path on this machine, asked for as
// the next input line, and its bytes are read from there.
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public byte[] DataArray { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}

namespace Plugin.FilePicker
{
    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        public async Task<FileData> PickFile()
        {
            var path = await DeviceInput.AskForFile("Pick a file: type its path (empty to cancel)");
            if (path == null)
                return null;
            return new FileData { DataArray = File.ReadAllBytes(path), FileName = Path.GetFileName(path), FilePath = path };
        }
    }
}
