/*
 * Provides one shared, lazily created holder for process-wide environment settings. Callers must
 * run InitialLoad once before reading ModConf, which stays null until then. InitialLoad also
 * widens the allowed TLS versions for every HTTP connection in the process.
 */
using System.Net;

namespace Evnevo.SalLinkWebApi.BOXClient.Env
{
  /// <summary>
  /// 環境Facadeクラス
  /// </summary>
  internal class EnvFacade
  {
    #region 静的に管理するメンバ

    /// <summary>
    /// スレッドセーフ用のロックハンドル
    /// </summary>
    private static readonly object _lockHandle = new object();
    /// <summary>
    /// シングルトンインスタンス(スレッドセーフ用)
    /// </summary>
    private static volatile EnvFacade _instance = null;

    /// <summary>
    /// EnvFacadeのインスタンスを取得します(スレッドセーフ)。
    /// </summary>
    public static EnvFacade Inst
    {
      get
      {
        // Double-checked locking: the first check skips the lock once the instance exists. The
        // field is volatile so that no thread sees a half-built object.
        if (_instance == null)
        {
          lock (_lockHandle)
          {
            // Checked again inside the lock, because another thread may have created the instance
            // while this one was waiting.
            if (_instance == null)
            {
              _instance = new EnvFacade();
            }
          }
        }
        return _instance;
      }
    }

    private EnvFacade()
    {
    }
    #endregion

    #region モジュール設定
    /// <summary>
    /// モジュール設定クラスを取得します。
    /// </summary>
    public ModuleConfig ModConf { get; private set; }
    #endregion

    #region EnvFacadeメソッド
    /// <summary>
    /// 環境情報を初期ロードします。
    /// </summary>
    public void InitialLoad()
    {
      // The OR adds TLS 1.1 and 1.2 to whatever protocols are already enabled, without removing
      // any. This is a global setting, so it affects every ServicePointManager connection in the
      // app domain.
      ServicePointManager.SecurityProtocol = ServicePointManager.SecurityProtocol
        | SecurityProtocolType.Tls11
        | SecurityProtocolType.Tls12;

      this.ModConf = new ModuleConfig();
      // The file is looked up next to this assembly. If it is absent, the defaults set in the
      // ModuleConfig constructor stay in effect.
      this.ModConf.Load("Evnevo.SalLinkWebApi.Client.config");
    }

    #endregion
  }
}
