/*
 * Defines the result codes returned across the COM boundary and the three ranges they are grouped
 * into: 10000 for local processing, 20000 for WebApi errors and 30000 for HTTP errors. Success is
 * 0, and every other code is its range base plus an offset, so the range can be read from the
 * value alone.
 */
using System.Runtime.InteropServices;

namespace Evnevo.SalLinkWebApi.BOXClient.ComDef
{
  /// <summary>
  /// エラー区分
  /// </summary>
  public enum SLCErrCodeType
  {
    /// <summary>
    /// Each member is a range base. Codes are formed by adding an offset to one of these, never
    /// used on their own.
    /// </summary>
    TypLocal = 10000,          // ローカル処理
    TypWebApi = 20000,         // WebApi処理
    TypHttp = 30000,           // Http関連
  }

  /// <summary>
  /// SLCエラーコードクラス
  /// </summary>
  [ComVisible(true)]
  public enum SLCErrCode
  {
    #region 定義

    sSucceeded = 0,              // 成功

    /// <summary>
    /// Becomes 10001.
    /// </summary>
    eFailed = (int)SLCErrCodeType.TypLocal + 1,      // ローカル処理：一般的なエラー
    eModuleAlreadyInitialized = (int)SLCErrCodeType.TypLocal + 2,  // ローカル処理：連携モジュールが既に初期化済
    /// <summary>
    /// Has no initializer, so it takes the previous value plus one: eModuleAlreadyInitialized is
    /// 10002, which makes this 10003 and eNotAuthenticatedYet 10004.
    /// </summary>
    eModuleNotInitialized,            // ローカル処理：連携モジュールが未初期化
    eNotAuthenticatedYet,             // ローカル処理：未認証

    /// <summary>
    /// Continues the implicit run: this is 10005, eTimeOut is 10006 and
    /// eEvalResultExceptionOccurred is 10007.
    /// </summary>
    eExceptionOccurred,               // ローカル処理：管理されない、通知予期されない例外発生
    eTimeOut,                         // APIでタイムアウト発生
    eEvalResultExceptionOccurred,     // APIの呼出基準が不正？による例外

    // HTTP関連エラー
    eHttpNotFound = (int)SLCErrCodeType.TypHttp + 404,    // HTTPエラー定義：サーバー側のリソースが見つからない
    /// <summary>
    /// The HTTP status is used directly as the offset, so status 500 becomes 30500.
    /// </summary>
    eHttpInternalServerError = (int)SLCErrCodeType.TypHttp + 500,       // HTTPエラー定義：サーバー側の内部エラー

    /// <summary>
    /// Its explicit initializer restarts the numbering in the WebApi range, even though it is
    /// declared after the HTTP members. This gives 20001, and the next member is 20002.
    /// </summary>
    eApiDecryptError = (int)SLCErrCodeType.TypWebApi + 1, // WebAPIのエラー：API複合化エラー
    eApiInvalidParameter,             // WebAPIのエラー：具体的エラー（必須項目が指定されていない)

    eApiNoPassword = (int)SLCErrCodeType.TypWebApi + 30,  // WebAPIのエラー：具体的エラー(入力エラー。パスワード未設定)
    eApiAuthError = (int)SLCErrCodeType.TypWebApi + 32,   // WebAPIのエラー：具体的エラー(認証エラー。提供元企業様サーバーにおいて設定情報が正しく登録されていない、すでに上限数まで認可受付済みがある、提供元アプリケーションにおいて上限数を超えるユーザ認可が受付けられない、提供元ユーザにおいて入力されたパスワードの組み合わせが不正)
    eApiNoToken = (int)SLCErrCodeType.TypWebApi + 40,     // WebAPIのエラー：具体的エラー(入力エラー。認証トークン未設定。またはBOX連携専用アプリでの認証トークンの期限が切れていた)

    eApiNotFile = (int)SLCErrCodeType.TypWebApi + 73,     // WebAPIのエラー：具体的エラー(入力エラー。ファイルパス未設定)
    eApiNoFileNm = (int)SLCErrCodeType.TypWebApi + 76,    // WebAPIのエラー：具体的エラー(入力エラー。ファイル名未設定)
    eApiNoFiles = (int)SLCErrCodeType.TypWebApi + 77,     // WebAPIのエラー：具体的エラー(入力エラー。ファイル件数未設定)

    eApiInvalidUniCCd = (int)SLCErrCodeType.TypWebApi + 87,  // WebAPIのエラー：具体的エラー(入力エラー。企業コード未設定)
    NotExistUniCCd = (int)SLCErrCodeType.TypWebApi + 89,     // WebAPIのエラー：具体的エラー(入力エラー。指定された企業コードがない)

    eApiNoProductKey = (int)SLCErrCodeType.TypWebApi + 90,   // WebAPIのエラー：具体的エラー(入力エラー。プロダクトキー未設定)
    eApiNoShoruiKubun = (int)SLCErrCodeType.TypWebApi + 91,  // WebAPIのエラー：具体的エラー(入力エラー。書類区分未設定)

    /// <summary>
    /// Both catch-all codes use offset 999, giving 20999 for WebApi and 30999 for HTTP.
    /// </summary>
    eApiException = (int)SLCErrCodeType.TypWebApi + 999,     // WebAPIのエラー：ここに行った場合、発生したことない場所。
    eHttpProtocolError = (int)SLCErrCodeType.TypHttp + 999,  // HTTPエラー定義：一般的なプロトコルエラー
    #endregion
  }
}
