/*
 * Request body for login: ProductKey and Password, each sent under its wire name through a private
 * DataMember wrapper that applies ToStringExt.
 */
using System.Runtime.Serialization;
using Evnevo.SalLinkWebApi.BOXClient.Extensions;

namespace Evnevo.SalLinkWebApi.BOXClient.Web.Param
{
    [DataContract]
    internal class SalAuthParam
    {
        [DataMember(Name = "ProductKey")]
        private string UserIdDataMember { get => ProductKey.ToStringExt(); set => ProductKey = value.ToStringExt(); }

        [DataMember(Name = "Password")]
        private string PasswordDataMember { get => Password.ToStringExt(); set => Password = value.ToStringExt(); }

        [IgnoreDataMember] public string ProductKey { get; set; }
        [IgnoreDataMember] public string Password { get; set; }

        public SalAuthParam()
        {
            ProductKey = null;
            Password = null;
        }
    }
}
