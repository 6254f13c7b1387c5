using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvolin.Bus.Asx.Gui.GuiLib
{
    /// <summary>
    /// A progress dialog with a progress bar and a cancel button. When it is shown it runs its
    /// BackgroundWorker, which raises DoWork with the worker as sender; it closes itself when the
    /// work ends.
    /// </summary>
    public class WorkProgressDialog : Form
    {
        private readonly BackgroundWorker _worker = new BackgroundWorker();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _cancelButton = new Button();

        /// <summary>The work to run; the handler gets the BackgroundWorker as sender.</summary>
        public event DoWorkEventHandler DoWork;

        public WorkProgressDialog()
        {
            Text = "Progress";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 90);
            MinimizeBox = false;
            MaximizeBox = false;

            _progressBar.SetBounds(12, 12, 296, 23);
            _progressBar.Minimum = 0;
            _progressBar.Maximum = 100;
            _cancelButton.SetBounds(233, 50, 75, 25);
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += (s, e) => cancel();
            Controls.Add(_progressBar);
            Controls.Add(_cancelButton);

            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += (s, e) =>
            {
                try
                {
                    DoWorkEventHandler handler = DoWork;
                    if (handler != null)
                    {
                        handler(s, e);
                    }
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
                finally
                {
                    // Closes on the dialog's own thread. The worker's completion event would go to the
                    // synchronization context of the first thread that showed a form, which under Mono
                    // need not be this dialog's thread, and the dialog would stay open.
                    BeginInvoke(new Action(Close));
                }
            };
            _worker.ProgressChanged += (s, e) => _progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
            Shown += (s, e) => _worker.RunWorkerAsync();
        }

        /// <summary>True after cancel() until the work ends.</summary>
        public bool CancellationPending
        {
            get { return _worker.CancellationPending; }
        }

        /// <summary>The exception the work ended with, if any.</summary>
        public Exception Error { get; private set; }

        public void ReportProgress(int percentProgress)
        {
            _worker.ReportProgress(percentProgress);
        }

        public void ReportProgress(int percentProgress, object userState)
        {
            _worker.ReportProgress(percentProgress, userState);
        }

        /// <summary>Asks the work to stop; it sees CancellationPending.</summary>
        public void cancel()
        {
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
        }
    }
}
