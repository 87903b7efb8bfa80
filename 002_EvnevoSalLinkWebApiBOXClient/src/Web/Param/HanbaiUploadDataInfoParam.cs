/*
 * Request body for one upload request, holding token, UniCCd, record list and group number. Each
 * value is written under its wire name by a DataMember wrapper over an IgnoreDataMember property,
 * so it appears once in the payload.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    [DataContract]
    internal class HanbaiUploadDataInfoParam
    {
        [DataMember(Name = "Token")]
        public string TokenDataMember { get => Token.ToStringExt(); set => Token = value.ToStringExt(); }

        [DataMember(Name = "UniCCd")]
        public long UniCCdDataMember { get => UniCCd; set => UniCCd = value; }

        [DataMember(Name = "DataInfoList")]
        public List<HanbaiFileInfo> DataInfoListDataMember { get => DataInfoList; set => DataInfoList = value ?? new List<HanbaiFileInfo>(); }

        [DataMember(Name = "GroupNo")]
        public string GroupNoDataMember { get => GroupNo.ToStringExt(); set => GroupNo = value.ToStringExt(); }

        [IgnoreDataMember] public string Token { get; set; }
        [IgnoreDataMember] public long UniCCd { get; set; }
        [IgnoreDataMember] public List<HanbaiFileInfo> DataInfoList { get; set; }
        [IgnoreDataMember] public string GroupNo { get; set; }

        public HanbaiUploadDataInfoParam()
        {
            Token = null;
            UniCCd = 0;
            DataInfoList = new List<HanbaiFileInfo>();
            // Empty by default, the same value SLCAccess sends with the first record of an upload.
            GroupNo = string.Empty;
        }
    }
}
