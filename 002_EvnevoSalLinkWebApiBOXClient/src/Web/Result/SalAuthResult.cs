/*
 * Login response body: the session token and the JigyoshoInfo entries that SLCAccess.Authenticate
 * copies into its COM array.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Result
{
    [DataContract]
    internal class SalAuthResult
    {
        [DataMember(Name = "Token")]
        private string TokenDataMember { get => Token.ToStringExt(); set => Token = value.ToStringExt(); }

        [DataMember(Name = "JigyoshoList")]
        private List<JigyoshoInfo> JigyoshoListData { get => JigyoshoList; set => JigyoshoList = value; }

        [IgnoreDataMember] public string Token { get; set; }
        [IgnoreDataMember] public List<JigyoshoInfo> JigyoshoList { get; set; }

        public SalAuthResult()
        {
            Token = null;
            JigyoshoList = new List<JigyoshoInfo>();
        }
    }

    /// <summary>
    /// Element type of JigyoshoList; its two public fields map one-to-one onto JigyoshoStruct.
    /// </summary>
    public class JigyoshoInfo
    {
        public long UniCCd;
        public string JigyoshoName;
    }
}
