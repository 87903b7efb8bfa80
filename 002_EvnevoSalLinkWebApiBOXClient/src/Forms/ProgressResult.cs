/*
 * Holds what the work handler returns through ProgressForm: an error string plus four untyped
 * result slots.
 */
using System;

namespace Evnevo.SalLinkWebApi.BOXClient.Forms
{
  public class ProgressResult
  {
    public string Err { get; set; }
    public object Result1 { get; set; }
    public object Result2 { get; set; }
    public object Result3 { get; set; }
    public object Result4 { get; set; }

    public ProgressResult()
    {
      // Starts empty, so callers can test with String.IsNullOrEmpty. ProgressForm puts exception
      // text here on failure.
      this.Err = String.Empty;
      this.Result1 = null;
      this.Result2 = null;
      this.Result3 = null;
      this.Result4 = null;
    }
  }
}
