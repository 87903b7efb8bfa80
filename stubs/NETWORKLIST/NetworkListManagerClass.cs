// Stand-in for the Windows Network List Manager COM class (NETWORKLIST.NetworkListManagerClass),
// which has no COM server here. It answers IsConnectedToInternet from
// System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable.
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    public class NetworkListManagerClass : INetworkListManager
    {
        /// <summary>
        /// True while the system reports a network connection.
        /// </summary>
        public bool IsConnectedToInternet => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// Only a vtable placeholder of the interface; nothing calls it.
        /// </summary>
        void INetworkListManager._VtblGap1_4()
        {
        }
    }
}
