/*
 * Response body of an upload request. UniCCd becomes SLCAccess's result, and GroupNo is sent back
 * with the next record. Both are read through private DataMember wrappers.
 */
using System.Runtime.Serialization;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Result
{
    [DataContract]
    internal class HanbaiUploadDataInfoResult
    {
        [DataMember(Name = "UniCCd")]
        private long UserUniCdDataMember { get => UniCCd; set => UniCCd = value; }

        [DataMember(Name = "GroupNo")]
        private string UserGroupNoDataMember { get => GroupNo; set => GroupNo = value; }

        [IgnoreDataMember] public long UniCCd { get; set; }
        [IgnoreDataMember] public string GroupNo { get; set; }

        public HanbaiUploadDataInfoResult()
        {
            UniCCd = 0;
            GroupNo = string.Empty;
        }
    }
}
