/*
 * Holds one maximum zoom value for a section tool and raises a change notification whenever it is
 * set or reset.
 */
using Cyvovo.Beldalio.Core.UI.OSG;
using System;
using Cyvovo.Core.Tools;


namespace Cyvovo.Beldalio.Core.PresentationTools.SubTools
{
    public class MaxZoomLevelToolOptions : SectionToolOptionsBase
    {
        private double m_MaxZoom;

        public double MaxZoom
        {
            get { return m_MaxZoom; }
            set
            {
                m_MaxZoom = value;
                NotifyChange();
            }
        }

        /// <summary>
        /// Restores the plan window's default maximum zoom-in distance.
        /// </summary>
        public override void Reset()
        {
            m_MaxZoom = OSGPlanWindowSettings.Default.MaxZoomInDistance;
            NotifyChange();
        }

        protected override void OnChanged(EventArgs e)
        {
            base.OnChanged(e);
        }
    }
}
