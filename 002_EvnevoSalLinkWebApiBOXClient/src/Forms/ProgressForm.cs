/*
 * Shows a modal progress dialog while caller-supplied work runs on a BackgroundWorker. The caller
 * sets ParentWnd, IsIndeterminate and CanCancel, then calls RunWorker. That creates the
 * Cancelable, shows the dialog, and the Load handler starts the worker. The work handler receives
 * this form as sender, so it can report progress through the thread-safe Report methods and poll
 * Cancelable. When the worker completes, the outcome is stored in Result and DialogResult, and the
 * form closes. Closing while the worker is still busy is refused and turned into a cancellation
 * request instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evnevo.SalLinkWebApi.BOXClient.Common;

namespace Evnevo.SalLinkWebApi.BOXClient.Forms
{
  /// <summary>
  /// ProgressForm
  /// </summary>
  internal class ProgressForm : Form
  {
    /// <summary>
    /// Created fresh in RunWorker, then disposed and set to null in Dispose.
    /// </summary>
    private Cancelable _cancelable = null;

    private ProgressResult _result = null;
    private DoWorkEventHandler _doWorkHandler = null;
    private object _doWorkArg = null;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button cancelButton;
    private System.ComponentModel.BackgroundWorker backgroundWorker;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.Integration.ElementHost scaleControlHost;
    private ScaleControl progressBar1;

    public ProgressResult Result
    {
      get
      {
        return _result;
      }
    }

    public IWin32Window ParentWnd { get; set; }

    public bool IsIndeterminate { get; set; }
    public bool CanCancel { get; set; }

    /// <summary>
    /// Throws FieldAccessException if read before RunWorker or after the form has been disposed.
    /// </summary>
    public Cancelable Cancelable
    {
      get
      {
        if(this._cancelable == null)
        {
          throw new System.FieldAccessException("_cancelable");
        }
        return this._cancelable;
      }
    }

    public ProgressForm()
    {
      InitializeComponent();

      this.ParentWnd = null;
      this.CanCancel = true;
      this.IsIndeterminate = true;
    }

    ~ProgressForm()
    {
      Dispose(false);
    }

    public void RunWorker(DoWorkEventHandler doWork, object doWorkArg)
    {
      this._doWorkHandler = doWork;
      this._doWorkArg = doWorkArg;
      this._cancelable = new Cancelable();
     
      try
      {
        // Blocks until the form closes. That only happens after RunWorkerCompleted, because
        // FormClosing refuses to close while the worker is busy.
        this.ShowDialog(this.ParentWnd);
      }
      finally
      {
        this._doWorkHandler = null;
        this._doWorkArg = null;

        // The form is disposed before RunWorker returns. Result is a plain field and can still be
        // read afterwards.
        Dispose(true);
      }
    }

    /// <summary>
    /// スレッドセーフな進捗メッセージ(テキスト)の更新
    /// </summary>
    /// <param name="message"></param>
    public void ReportProgressMessage(string message)
    {
      if (this.InvokeRequired)
      {
        // Invoke is synchronous, so a worker-thread caller waits until the UI thread has applied
        // the text.
        this.Invoke(new Action(() => { ReportProgressMessage(message); }));
        return;
      }

      // Once cancellation is requested, later messages are dropped so they do not overwrite the
      // "cancelling" text.
      if (this._cancelable != null && this._cancelable.IsCancellationRequested)
      {
        return;
      }

      // A null or empty message leaves the current text in place.
      if (!String.IsNullOrEmpty(message))
      {
        this.messageLabel.Text = message;
      }
    }

    /// <summary>
    /// スレッドセーフな進捗パーセンテージ(プログレスバー)の更新
    /// NOTE: プログレスバーが不確定進捗(マーキー)の場合は更新しません
    /// </summary>
    /// <param name="percentage"></param>
    public void ReportProgressPercentage(int percentage)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action(() => { ReportProgressPercentage(percentage); }));
        return;
      }

      if (this._cancelable != null && this._cancelable.IsCancellationRequested)
      {
        return;
      }

      // In marquee mode the bar has no value to show, so the percentage is ignored.
      if (this.IsIndeterminate)
      {
        return;
      }

      // Negative values are ignored. Any other value is clamped: with Maximum set to 100 in Load,
      // a report of 150 shows 100.
      if (0 <= percentage)
      {
        if (percentage < this.progressBar1.Minimum)
        {
          this.progressBar1.Value = this.progressBar1.Minimum;
        }
        else if (this.progressBar1.Maximum < percentage)
        {
          this.progressBar1.Value = this.progressBar1.Maximum;
        }
        else
        {
          this.progressBar1.Value = percentage;
        }
      }
    }

    private void ProgressForm_Load(object sender, EventArgs e)
    {
      this.cancelButton.Visible = this.CanCancel;
      this.cancelButton.Enabled = this.CanCancel;
      // With no cancel button shown, the form is shrunk by the button's height to remove the empty
      // strip.
      if(!this.CanCancel)
      {
        this.Height -= this.cancelButton.Height;
      }

      this.progressBar1.IsIndeterminate = this.IsIndeterminate;
      this.progressBar1.Maximum = 100;
      this.progressBar1.MinHeight = 0;
      this.progressBar1.Value = 0;

      // The worker starts only after the dialog has loaded, so any UI calls made by the handler
      // reach a form whose handle already exists.
      this.backgroundWorker.RunWorkerAsync(this._doWorkArg);
    }

    private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (this._cancelable != null && this._cancelable.IsCancellationRequested)
      {
        return;
      }

      // UserState is used as the message text only when it is a non-empty string.
      string newMessage = e.UserState as string;
      if (!String.IsNullOrEmpty(newMessage))
      {
        this.messageLabel.Text = newMessage;
      }

      if (this.progressBar1.IsIndeterminate)
      {
        return;
      }

      if (0 <= e.ProgressPercentage)
      {
        if (e.ProgressPercentage < this.progressBar1.Minimum)
        {
          this.progressBar1.Value = this.progressBar1.Minimum;
        }
        else if (this.progressBar1.Maximum < e.ProgressPercentage)
        {
          this.progressBar1.Value = this.progressBar1.Maximum;
        }
        else
        {
          this.progressBar1.Value = e.ProgressPercentage;
        }
      }
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if(e.Error != null)
      {
        // Err holds the full exception text, stack trace included, and the caller sees
        // DialogResult.Abort.
        this._result = new ProgressResult() { Err = e.Error.ToString() };
        this.DialogResult = DialogResult.Abort;
      }
      else if(e.Cancelled)
      {
        // Result is left unset in this case.
        this.DialogResult = DialogResult.Cancel;
      }
      else
      {
        // The as-cast gives null if the handler stored anything other than a ProgressResult.
        this._result = e.Result as ProgressResult;
        this.DialogResult = DialogResult.OK;
      }
      
      // Close runs again once the worker has finished. IsBusy is now false, so FormClosing allows
      // it.
      this.Close();
    }

    private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.backgroundWorker.IsBusy)
      {
        // Covers both the cancel button and the Esc key, since the button carries
        // DialogResult.Cancel and is the form's CancelButton.
        e.Cancel = true;

        // The guard makes repeated close attempts request cancellation only once.
        if (!this.Cancelable.IsCancellationRequested)
        {
          this.messageLabel.Text = "処理をキャンセルしています...";
          this.cancelButton.Enabled = false;
          this.backgroundWorker.CancelAsync();
          this.Cancelable.Cancel();
        }
      }
    }

    private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // Passes the form, not the BackgroundWorker, as sender, and forwards e so the handler can
      // set e.Result or e.Cancel.
      this._doWorkHandler(this, e);
    }

    #region IDisposable

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      // Runs for both disposing and finalizer calls.
      if (this._cancelable != null)
      {
        this._cancelable.Dispose();
        this._cancelable = null;
      }

      base.Dispose(disposing);
    }

    #endregion

    #region InitializeComponent

    private void InitializeComponent()
    {
      this.cancelButton = new System.Windows.Forms.Button();
      this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
      this.messageLabel = new System.Windows.Forms.Label();
      this.scaleControlHost = new System.Windows.Forms.Integration.ElementHost();
      this.progressBar1 = new ScaleControl();
      this.SuspendLayout();

      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(155, 65);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(90, 23);
      this.cancelButton.TabIndex = 0;
      this.cancelButton.Text = "キャンセル(Esc)";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Visible = false;
      this.cancelButton.Enabled = false;

      this.backgroundWorker.WorkerReportsProgress = true;
      this.backgroundWorker.WorkerSupportsCancellation = true;
      this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
      this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
      this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);

      this.messageLabel.Location = new System.Drawing.Point(12, 9);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Padding = new System.Windows.Forms.Padding(5);
      this.messageLabel.Size = new System.Drawing.Size(370, 23);
      this.messageLabel.TabIndex = 2;
      this.messageLabel.Text = "しばらくお待ちください...";
      this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

      this.scaleControlHost.Location = new System.Drawing.Point(14, 36);
      this.scaleControlHost.Name = "scaleControlHost";
      this.scaleControlHost.Size = new System.Drawing.Size(368, 23);
      this.scaleControlHost.TabIndex = 3;
      this.scaleControlHost.TabStop = false;
      this.scaleControlHost.Child = this.progressBar1;

      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(394, 100);
      this.ControlBox = false;
      this.Controls.Add(this.scaleControlHost);
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProgressForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "連携中...";
      this.TopMost = true;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressForm_FormClosing);
      this.Load += new System.EventHandler(this.ProgressForm_Load);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
