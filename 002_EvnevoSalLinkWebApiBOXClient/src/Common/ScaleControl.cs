using System.Windows.Controls;

namespace Evnevo.SalLinkWebApi.BOXClient.Common
{
  /// <summary>
  /// ElementHostに載せるWPFのプログレスバー
  /// </summary>
  internal class ScaleControl : ProgressBar
  {
  }
}
