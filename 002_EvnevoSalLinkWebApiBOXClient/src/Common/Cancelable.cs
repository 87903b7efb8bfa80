/*
 * Wraps one CancellationTokenSource: Cancel sets the flag that IsCancellationRequested polls, and
 * Dispose frees the source, so Cancel must not come after Dispose.
 */
using System;
using System.Threading;

namespace Evnevo.SalLinkWebApi.BOXClient.Common
{
  /// <summary>
  /// キャンセル通知クラス
  /// </summary>
  internal class Cancelable : IDisposable
  {
    private readonly CancellationTokenSource _source = new CancellationTokenSource();

    public bool IsCancellationRequested
    {
      get
      {
        return this._source.IsCancellationRequested;
      }
    }

    public void Cancel()
    {
      this._source.Cancel();
    }

    public void Dispose()
    {
      this._source.Dispose();
    }
  }
}
