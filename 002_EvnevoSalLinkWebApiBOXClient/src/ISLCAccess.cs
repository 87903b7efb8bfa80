using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;

namespace Evnevo.SalLinkWebApi.BOXClient
{
  /// <summary>
  /// SLCAccessインターフェース
  /// </summary>
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  public interface ISLCAccess
  {
    /// <summary>
    /// SalLinkの初期化を行います。
    /// </summary>
    /// <param name="exceptionMsg">例外メッセージ</param>
    /// <returns>実行結果(SLCErrCode)</returns>
    ComDef.SLCErrCode Init(out string exceptionMsg);

    /// <summary>
    /// 認証を行います。
    /// </summary>
    /// <param name="account">SL認証情報</param>
    /// <param name="jigyoshoList">事業所リスト</param>
    /// <param name="authToken">認証トークン</param>
    /// <param name="errMsg">エラーメッセージ</param>
    /// <returns>実行結果(SLCErrCode)</returns>
    ComDef.SLCErrCode Authenticate([In]ref ComStruct.SLCAccountStruct account
      , out ComStruct.JigyoshoStruct[] jigyoshoList, out string authToken, out string errMsg);

    /// <summary>
    /// 認証解除を行います。
    /// </summary>
    /// <param name="authToken">認証トークン</param>
    /// <param name="errMsg">エラーメッセージ</param>
    /// <returns>実行結果(SLCErrCode)</returns>
    ComDef.SLCErrCode DeAuthenticate(string authToken, out string errMsg);

    /// <summary>
    /// 事業所認証を行います。
    /// </summary>
    /// <param name="authToken">認証トークン</param>
    /// <param name="uniCCd">企業コード</param>
    /// <param name="result">認証結果</param>
    /// <param name="errMsg">エラーメッセージ</param>
    /// <returns>実行結果(SLCErrCode)</returns>
    ComDef.SLCErrCode JigyoshoAuth(string authToken, Int64 uniCCd, out Int64 result, out string errMsg);

    /// <summary>
    /// 販売データ - Jsonファイル取得
    /// 【要注意】indexの整合性は、入力者がちゃんとやってください。
    /// </summary>
    /// <param name="jsonPath">Jsonファイルパス情報(販売データ情報)</param>
    /// <param name="hanbaiInfoList">販売データ情報</param>
    /// <returns>実行結果</returns>
    ComDef.SLCErrCode GetDataJsonFile(ComStruct.JsonPathStruct[] jsonPath
      , out ComStruct.HanbaiDataInfoStruct[] hanbaiInfoList);

    /// <summary>
    /// 販売データ - 官公庁ボックスアップロード
    /// </summary>
    /// <param name="authToken">認証トークン</param>
    /// <param name="uniCCd">企業コード</param>
    /// <param name="jsonPath">Jsonファイルパス情報(impStructList)</param>
    /// <param name="arraySize">Jsonパス情報件数(必ずjsonPath配列数を指定する事)</param>
    /// <param name="result">戻す値をout変数に格納</param>
    /// <param name="errMsg">エラーメッセージ</param>
    /// <returns>実行結果(SLCErrCode)</returns>
    ComDef.SLCErrCode HanbaiUploadData(string authToken, Int64 uniCCd
      , [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] ComStruct.JsonPathStruct[] jsonPath, int arraySize, out Int64 result, out string errMsg);

    /// <summary>
    /// 営業ネットへのアクセス権チェック
    /// </summary>
    /// <returns></returns>
    bool ChkConToNetBOX();
  }

}
