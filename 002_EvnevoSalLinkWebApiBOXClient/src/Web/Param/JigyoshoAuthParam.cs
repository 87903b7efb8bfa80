/*
 * Request body for JigyoshoAuth: the token and the UniCCd to check. Both are exposed to the
 * serializer under the wire names Token and UniCCd, while code sets the plain properties.
 */
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    [DataContract]
    internal class JigyoshoAuthParam
    {
        [DataMember(Name = "Token")]
        public string TokenDataMember { get => Token.ToStringExt(); set => Token = value.ToStringExt(); }

        [DataMember(Name = "UniCCd")]
        public long UniCCdDataMember { get => UniCCd; set => UniCCd = value; }

        [IgnoreDataMember] public string Token { get; set; }
        [IgnoreDataMember] public long UniCCd { get; set; }

        public JigyoshoAuthParam()
        {
            Token = null;
            UniCCd = 0;
        }
    }
}
