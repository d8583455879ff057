/*
 * Platform contract for showing a short snackbar message to the user.
 */
namespace Cytanix.Interfaces
{
    public interface INotificationService
    {
        void ShowSnackbar(string message);
    }
}
