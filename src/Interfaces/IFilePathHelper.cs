/*
 * Platform contract to read an image's bytes and save a file to the album.
 */
namespace Cytanix.Interfaces
{
    public interface IFilePathHelper
    {
		byte[] GetBytesFromImage(string imagePath);
		string SaveImageToAlbum(string filePath);
    }
}
