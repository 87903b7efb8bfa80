/*
 * Response body of JigyoshoAuth, holding the UniCCd the server returns, read through a private
 * wire member.
 */
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Result
{
    [DataContract]
    internal class JigyoshoAuthResult
    {
        [DataMember(Name = "UniCCd")]
        private long UniCCdDataMember { get => UniCCd; set => UniCCd = value; }

        [IgnoreDataMember] public long UniCCd { get; set; }

        public JigyoshoAuthResult()
        {
            UniCCd = 0;
        }
    }
}
