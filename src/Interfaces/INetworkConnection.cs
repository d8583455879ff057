/*
 * Platform contract answering whether a network connection is currently available.
 */
namespace Cytanix.Interfaces
{
    public interface INetworkConnection
    {
        bool HaveNetworkConnection();
    }
}
