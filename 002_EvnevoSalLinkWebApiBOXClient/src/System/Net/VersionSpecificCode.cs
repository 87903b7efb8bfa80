/*
 * Exposes TLS protocol enum members as named constants under static classes in the framework's own
 * namespaces. For example, SecurityProtocolTypeExtensions.Tls12 equals SecurityProtocolType.Tls12.
 * As const fields, their values are compiled directly into calling code.
 */
using System.Net;
using System.Security.Authentication;

namespace System.Net
{
  public static class SecurityProtocolTypeExtensions
  {
    public const SecurityProtocolType Tls12 = SecurityProtocolType.Tls12;
    public const SecurityProtocolType Tls11 = SecurityProtocolType.Tls11;
    public const SecurityProtocolType SystemDefault = SecurityProtocolType.SystemDefault;
  }
}

namespace System.Security.Authentication
{
  public static class SslProtocolsExtensions
  {
    public const SslProtocols Tls12 = SslProtocols.Tls12;
    public const SslProtocols Tls11 = SslProtocols.Tls11;
  }
}
