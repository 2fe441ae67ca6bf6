/*
 * A ribbon check box that mirrors ShareToolOptions.ReleaseReservations in both directions. Ticking
 * the box writes the flag into the options. An options change writes the flag back into the box.
 * The share tool turns the flag off each time it is entered, so the box follows and shows
 * unticked.
 */
using System;
using System.Windows.Forms;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    public class ReleaseLockToolOptionsControl : RibbonToolOptionsControl
    {
        private UiRibbonCheckbox m_CheckBoxRelease;

        public ReleaseLockToolOptionsControl()
        {
            CreateRibbonUI();
        }

        public override Type ToolOptionsType
        {
            get { return typeof(ShareToolOptions); }
        }

        /// <summary>
        /// The "release reservations" check box.
        /// </summary>
        private void CreateRibbonUI()
        {
            m_CheckBoxRelease = new UiRibbonCheckbox(Resource1.ReleaseReservationsCheckbox);
            m_CheckBoxRelease.Changed += ReleaseLock_Changed;
            RibbonChunkItem = m_CheckBoxRelease;
        }

        private void ReleaseLock_Changed(object sender, ActionChangedEventArgs e)
        {
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions != null)
            {
                // The ReleaseReservations setter calls NotifyChange on every assignment, even when
                // the value has not changed.
                shareOptions.ReleaseReservations = m_CheckBoxRelease.Checked;
            }
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            // The base handling runs first. The box is then synced only when the options are
            // ShareToolOptions; otherwise it keeps the last state it showed.
            base.Options_Changed(sender, e);
            ShareToolOptions shareOptions = this.Options as ShareToolOptions;
            if (shareOptions != null)
            {
                m_CheckBoxRelease.Checked = shareOptions.ReleaseReservations;
            }
        }
    }
}
