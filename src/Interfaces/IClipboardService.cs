/*
 * Platform contract for copying a string to the system clipboard.
 */
namespace Cytanix.Interfaces
{
    public interface IClipboardService
    {
        void CopyToClipboard(string text);
    }
}
