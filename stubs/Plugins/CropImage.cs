// Stand-in for Xamarians.CropImage (the device's crop screen): the crop keeps the whole picture.
using System.Threading.Tasks;

namespace Xamarians.CropImage
{
    public enum CropRatioType
    {
        None,
        Square
    }

    public class CropResult
    {
        public bool IsSuccess { get; set; }

        public string FilePath { get; set; }
    }

    public class CropImageService
    {
        public static CropImageService Instance { get; } = new CropImageService();

        public Task<CropResult> CropImage(string imagePath, CropRatioType ratio = CropRatioType.None) =>
            Task.FromResult(new CropResult { IsSuccess = true, FilePath = imagePath });
    }
}
