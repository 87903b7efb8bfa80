/*
 * Envelope fields common to responses: errCode, errMessage, result and getTime, each bound to a
 * public property through a private wrapper.
 */
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Result
{
    [DataContract]
    internal class RestReturnWithProtect
    {
        [DataMember(Name = "errCode")]
        private int ErrCodeDataMember { get => ErrCode; set => ErrCode = value; }

        [DataMember(Name = "errMessage")]
        private string ErrMessageDataMember
            { get => ErrMessage.ToStringExt(); set => ErrMessage = value.ToStringExt(); }

        [DataMember(Name = "result")]
        private string ResultDataMember { get => Result.ToStringExt(); set => Result = value.ToStringExt(); }

        [DataMember(Name = "getTime")]
        private string GetTimeDataMember { get => GetTime.ToStringExt(); set => GetTime = value.ToStringExt(); }

        [IgnoreDataMember] public int ErrCode { get; set; }
        [IgnoreDataMember] public string ErrMessage { get; set; }
        [IgnoreDataMember] public string Result { get; set; }
        [IgnoreDataMember] public string GetTime { get; set; }
        /// <summary>
        /// StatusCode and ErrorCodeUpdateManualy have no wire member, so only code ever sets them.
        /// </summary>
        [IgnoreDataMember] public int StatusCode { get; set; }
        [IgnoreDataMember] public bool ErrorCodeUpdateManualy { get; set; }

        public RestReturnWithProtect()
        {
            // The constructor starts ErrCode and StatusCode at -1, so a response without an
            // errCode member leaves ErrCode at -1.
            ErrCode = -1;
            ErrMessage = null;
            Result = null;
            GetTime = null;
            StatusCode = -1;
            ErrorCodeUpdateManualy = false;
        }
    }
}
