using Evnevo.SalLinkWebApi.BOXClient.ComDef;
using Evnevo.SalLinkWebApi.BOXClient.ComStruct;
using Evnevo.SalLinkWebApi.BOXClient.Web.Param;
using Evnevo.SalLinkWebApi.BOXClient.Web.Result;
using System;
using System.Collections.Generic;

namespace Evnevo.SalLinkWebApi.BOXClient.Web
{
  /// <summary>
  /// WebFacadeインターフェース。
  /// </summary>
  internal interface IWebFacade
  {
    /// <summary>
    /// The list is passed by ref, so the implementation may fill it or replace it.
    /// </summary>
    SLCErrCode Authenticate(SLCAccountStruct account, ref List<JigyoshoInfo> jigyoshoList, out string authToken, out string errMsg);
    SLCErrCode DeAuthenticate(string authToken, out string errMsg);
    SLCErrCode JigyoshoAuth(string authToken, Int64 uniCCd, out Int64 result, out string errMsg);
    /// <summary>
    /// Takes groupNo_bak and hands back groupNo and result through out parameters. The SLCErrCode
    /// is the status.
    /// </summary>
    SLCErrCode HanbaiUploadData(string authToken, Int64 uniCCd, List<HanbaiFileInfo> hanbaiInfoList, string groupNo_bak, out Int64 result, out string groupNo, out string errMsg);
  }
}
