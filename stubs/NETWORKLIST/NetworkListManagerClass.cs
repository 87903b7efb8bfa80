// Stand-in for the Windows Network List Manager COM class (NETWORKLIST.NetworkListManagerClass),
// which has no COM server here. It answers IsConnectedToInternet from System.Net.NetworkInformation.
using System.Linq;
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    public class NetworkListManagerClass : INetworkListManager
    {
        /// <summary>
        /// True while a network interface other than loopback is up.
        /// </summary>
        public bool IsConnectedToInternet =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up &&
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
    }
}
