/*
 * A 100 ms timer on the dialog's thread polls the static state of ServerOperations and updates the
 * bar, the status text and the Abort button. Abort sets a volatile flag that the worker thread
 * reads through Interrupted. The debug properties are read from the worker thread and marshalled
 * onto the dialog's thread. The debug controls exist only when Beldalio.ShowDeveloperInfo was true
 * at construction; otherwise they stay null and the properties return false, null and None.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The progress of the running server operation. ServerOperations shows it modally on its own
    /// thread while the work runs on the caller's thread; the dialog polls the progress, the status
    /// message and whether abort is allowed, and closes itself when the progress reaches 100.
    /// With developer info shown it also offers a kill, an exception or a transaction stage to
    /// test recovery with.
    /// </summary>
    public class ProgressDialogBox : Form
    {
        /// <summary>
        /// Stored and exposed through Mode; nothing in this class branches on it.
        /// </summary>
        public enum OperationMode
        {
            Download,
            Receive,
            Reserve,
            Release,
            ByLockSaveOnly,
            ByLockSaveRelease
        }

        private readonly Label m_HeaderLabel;
        private readonly Label m_DescriptionLabel;
        private readonly Label m_StatusLabel;
        private readonly ProgressBar m_ProgressBar;
        private readonly Button m_AbortButton;
        private readonly Timer m_Timer;
        private readonly ComboBox m_DebugStageCombo;
        private readonly CheckBox m_DebugKillCheck;
        private readonly CheckBox m_DebugThrowCheck;

        /// <summary>
        /// Volatile because the Abort click writes it on the dialog's thread while the worker
        /// thread reads it.
        /// </summary>
        private volatile bool m_Interrupted;

        public ProgressDialogBox(string header, string headerDescription, OperationMode operationMode)
        {
            Mode = operationMode;
            Text = header;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the title bar has no close button; the dialog's own way out is
            // the close in TimerTick.
            ControlBox = false;
            ShowInTaskbar = false;
            // Manual placement: the dialog sets no Location itself.
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(420, 150);
            Font = SystemFonts.MessageBoxFont;

            m_HeaderLabel = new Label { Text = header, Location = new Point(12, 10), Size = new Size(396, 20), Font = new Font(Font, FontStyle.Bold) };
            m_DescriptionLabel = new Label { Text = headerDescription, Location = new Point(12, 32), Size = new Size(396, 20) };
            m_ProgressBar = new ProgressBar { Location = new Point(12, 58), Size = new Size(396, 20), Minimum = 0, Maximum = 100 };
            m_StatusLabel = new Label { Location = new Point(12, 84), Size = new Size(396, 20), AutoEllipsis = true };
            m_AbortButton = new Button { Text = "Abort", Location = new Point(333, 112), Size = new Size(75, 25) };
            m_AbortButton.Click += (sender, e) =>
            {
                // Abort cannot be undone; once set, TimerTick no longer changes the status text or
                // re-enables the button.
                m_Interrupted = true;
                m_AbortButton.Enabled = false;
                m_StatusLabel.Text = "Aborting...";
            };
            Controls.AddRange(new Control[] { m_HeaderLabel, m_DescriptionLabel, m_ProgressBar, m_StatusLabel, m_AbortButton });

            if (Beldalio.ShowDeveloperInfo)
            {
                // The form grows to 210 pixels only in this branch, to make room for the debug
                // group.
                ClientSize = new Size(420, 210);
                var debugGroup = new GroupBox { Text = "Debug", Location = new Point(12, 145), Size = new Size(396, 58) };
                m_DebugStageCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 22), Size = new Size(170, 21) };
                foreach (TransactionMetaData.TransactionStageEnum stage in Enum.GetValues(typeof(TransactionMetaData.TransactionStageEnum)))
                {
                    m_DebugStageCombo.Items.Add(stage);
                }
                // None by default, so no stage is requested unless one is picked.
                m_DebugStageCombo.SelectedItem = TransactionMetaData.TransactionStageEnum.None;
                m_DebugKillCheck = new CheckBox { Text = "Kill", Location = new Point(190, 22), AutoSize = true };
                m_DebugThrowCheck = new CheckBox { Text = "Throw exception", Location = new Point(250, 22), AutoSize = true };
                debugGroup.Controls.AddRange(new Control[] { m_DebugStageCombo, m_DebugKillCheck, m_DebugThrowCheck });
                Controls.Add(debugGroup);
            }

            // A Windows Forms timer ticks on the dialog's thread, so TimerTick may touch the
            // controls directly.
            m_Timer = new Timer { Interval = 100 };
            m_Timer.Tick += TimerTick;
            // Polling starts only once the window is shown and stops when it has closed.
            Shown += (sender, e) => m_Timer.Start();
            FormClosed += (sender, e) => m_Timer.Stop();
        }

        public OperationMode Mode { get; private set; }

        /// <summary>
        /// Set when the user pressed Abort; the operation checks it between its steps.
        /// </summary>
        public bool Interrupted
        {
            get { return m_Interrupted; }
        }

        public bool DebugDoKill
        {
            // The null check short-circuits, so without the debug group no cross-thread call is
            // made.
            get { return m_DebugKillCheck != null && ReadOnDialogThread(() => m_DebugKillCheck.Checked); }
        }

        public Exception DebugExceptionToThrow
        {
            get
            {
                bool doThrow = m_DebugThrowCheck != null && ReadOnDialogThread(() => m_DebugThrowCheck.Checked);
                // A new exception is created on each read while the box is checked; null
                // otherwise.
                return doThrow ? new InvalidOperationException("Debug exception requested in the progress dialog") : null;
            }
        }

        public TransactionMetaData.TransactionStageEnum DebugTransactionStage
        {
            get
            {
                if (m_DebugStageCombo == null)
                {
                    return TransactionMetaData.TransactionStageEnum.None;
                }
                object selected = ReadOnDialogThread(() => m_DebugStageCombo.SelectedItem);
                // The type test turns a null or unexpected selection into None.
                return selected is TransactionMetaData.TransactionStageEnum ? (TransactionMetaData.TransactionStageEnum)selected : TransactionMetaData.TransactionStageEnum.None;
            }
        }

        private T ReadOnDialogThread<T>(Func<T> read)
        {
            // After disposal, reads return default(T): false for the flags and null for the
            // selection.
            if (IsDisposed)
            {
                return default(T);
            }
            // Invoke, which blocks the caller until the dialog's thread has run the read, is used
            // only from another thread and once the handle exists; otherwise the read runs
            // directly.
            return InvokeRequired && IsHandleCreated ? (T)Invoke(read) : read();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            int progress = ServerOperations.CurrentProgress;
            // Clamped because ProgressBar rejects values outside Minimum to Maximum: 130 shows as
            // 100 and -5 as 0.
            m_ProgressBar.Value = Math.Max(0, Math.Min(100, progress));

            var message = ServerOperations.CurrentStatusMessage;
            // Null or empty messages keep the last text, and after Abort "Aborting..." stays.
            if (message != null && !string.IsNullOrEmpty(message.Message) && !m_Interrupted)
            {
                m_StatusLabel.Text = message.Message;
            }

            if (!m_Interrupted)
            {
                // Until Abort is pressed, the button follows ServerOperations.AbortEnabled on
                // every tick.
                m_AbortButton.Enabled = ServerOperations.AbortEnabled;
            }

            // The timer runs on until the dialog has closed (FormClosed stops it): its ticks keep
            // the dialog's message loop turning so that the close takes effect.
            if (progress >= 100)
            {
                // The unclamped value is compared, so any progress of 100 or more closes the
                // dialog.
                Close();
            }
        }
    }
}
