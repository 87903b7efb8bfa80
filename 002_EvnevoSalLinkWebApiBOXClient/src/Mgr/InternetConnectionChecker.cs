using System.Net.NetworkInformation;

namespace Evnevo.SalLinkWebApi.BOXClient.Mgr
{
    /// <summary>
    /// インターネット接続状態の状態を取得する。
    /// </summary>
    // NetworkList Manager COM object への reference が必要
    public class InternetConnectionChecker
    {
        // NETWORKLIST.INetworkListManager 型の COM object
        // type of the COM object: NETWORKLIST.INetworkListManager
        private readonly NETWORKLIST.INetworkListManager _networkListManager;

        /// <summary>
        /// The COM object is created once per checker and reused for each IsConnected call.
        /// </summary>
        public InternetConnectionChecker()
        {
            _networkListManager = new NETWORKLIST.NetworkListManagerClass();
        }

        /// <summary>
        /// インターネットに接続しているか
        /// </summary>
        /// <returns>接続している場合は true、切断されている場合は false</returns>
        // インターネット接続されているかどうか：IsConnected()=true, 切れていれば false;
        // determine whether connected to the Internet
        public bool IsConnected()
        {
            // Reports what Windows currently judges as internet connectivity, so a later request
            // can still fail when the server cannot be reached.
            return _networkListManager.IsConnectedToInternet;
        }
    }
}
