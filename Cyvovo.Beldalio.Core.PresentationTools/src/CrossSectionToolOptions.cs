/*
 * Section-tool settings for cross sections: the spacing between sections, the depth to the left
 * and right, and whether the spacing is split evenly into the base class's forward and backward
 * extents. Setters notify only on a real change. While HalfOfDistance is on, the spacing setter
 * keeps forward and backward at half the spacing. Reset reloads the spacing and depths from
 * CrossSectionSettings, converted to meters.
 */
using System;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UnitTransformationWrapper;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class CrossSectionToolOptions : SectionToolOptionsBase
    {
        #region Fields

        /// <summary>
        /// Initial field values; Reset overwrites the first three with converted settings values.
        /// </summary>
        private double m_DistanceInMeters = 50;
        private double m_LeftInMeters = 100;
        private double m_RightInMeters = 100;
        private bool m_HalfOfDistance = true;

        #endregion

        #region Public Properties
        public double DistanceInMeters
        {
            get { return m_DistanceInMeters; }
            set
            {
                if (value != m_DistanceInMeters)
                {
                    m_DistanceInMeters = value;
                    if (HalfOfDistance)
                    {
                        // Example: a spacing of 50 gives 25 forward and 25 backward.
                        ForwardInMeter = m_DistanceInMeters / 2;
                        BackwardInMeter = m_DistanceInMeters / 2;
                    }
                    NotifyChange();
                }
            }
        }

        public double LeftInMeters
        {
            get { return m_LeftInMeters; }
            set
            {
                if (value != m_LeftInMeters)
                {
                    m_LeftInMeters = value;
                    NotifyChange();
                }
            }
        }

        public double RightInMeters
        {
            get { return m_RightInMeters; }
            set
            {
                if (value != m_RightInMeters)
                {
                    m_RightInMeters = value;
                    NotifyChange();
                }
            }
        }
        public bool HalfOfDistance
        {
            get { return m_HalfOfDistance; }
            set { if (value != m_HalfOfDistance)
                {
                    m_HalfOfDistance = value;
                    NotifyChange();
                }
                
            }
        }
        #endregion

        #region Methods

        public override void Reset()
        {
            // The base reset runs first, so the halves set below are the last forward and backward
            // values written.
            base.Reset();

            var units = new Units();

            // Fields are assigned directly rather than through the setters, so no per-field
            // notifications fire and the single NotifyChange at the end reports them all;
            // HalfOfDistance keeps its current value.
            m_DistanceInMeters = units.Distance.Convert(DistanceType.SwedishDistanceUnit, CrossSectionSettings.Default.DistanceBetweenSections, DistanceType.Meter);
            m_LeftInMeters = units.Distance.Convert(DistanceType.SwedishDistanceUnit, CrossSectionSettings.Default.DefaultSectionDepthLeft, DistanceType.Meter);
            m_RightInMeters = units.Distance.Convert(DistanceType.SwedishDistanceUnit, CrossSectionSettings.Default.DefaultSectionDepthRight, DistanceType.Meter);
            if (m_HalfOfDistance)
            {
                ForwardInMeter = m_DistanceInMeters / 2;
                BackwardInMeter = m_DistanceInMeters / 2;
            }
            NotifyChange();

        }

        protected override void OnChanged(EventArgs e)
        {
            
            base.OnChanged(e);
        }
 
        #endregion
    }
}
