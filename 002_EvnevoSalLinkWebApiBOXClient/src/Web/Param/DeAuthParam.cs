/*
 * Request body for ending a session: the token goes out under the wire name Token through a
 * private member that applies ToStringExt both ways.
 */
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    [DataContract]
    internal class DeAuthParam
    {
        [DataMember(Name = "Token")]
        private string TokenDataMember { get => Token.ToStringExt(); set => Token = value.ToStringExt(); }

        [IgnoreDataMember] public string Token { get; set; }

        public DeAuthParam()
        {
            Token = null;
        }
    }
}
