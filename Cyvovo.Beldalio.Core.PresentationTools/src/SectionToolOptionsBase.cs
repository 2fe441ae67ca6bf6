/*
 * Shared option state for section tools: the baseline in several forms, the start and end along
 * it, forward and backward depths, and flags for selecting, drawing, editing and updating. Most
 * setters store the value and call NotifyChange only when it differs. EndInMeters turns the
 * default sentinel into the baseline's full length. UpdateStartEnd moves start and end between
 * meters and chainage according to StartEnd. Reset returns to defaults with one notification, and
 * LongSectionToolOptions builds on it.
 */
using System;
using Cyvovo.Core.Application;
using Cyvovo.Core.Math;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class SectionToolOptionsBase : ToolOptions
    {
        private QuadriFeatureItem m_baseLineAsFeature;
        /// <summary>
        /// The baseline is held four ways side by side: query, 2D geometry, feature and object
        /// item. Each is set on its own, and no setter updates the others.
        /// </summary>
        private QuadriGeoBaseQuery m_QueryBaseline;
        /// <summary>
        /// Baseline
        /// </summary>
        public QuadriGeoBaseQuery BaselineQuery
        {
            get { return m_QueryBaseline; }
            set
            {
                if ( value != m_QueryBaseline )
                {
                    m_QueryBaseline = value;
                    NotifyChange();
                }
            }
        }

        private LineString2D m_Baseline;
        public LineString2D BaseLine
        {
            get { return m_Baseline; }
            set
            {
                if ( value != m_Baseline )
                {
                    m_Baseline = value;
                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Start and end begin at -1 as written here, and Reset replaces both with DefaultValue().
        /// </summary>
        private double m_StartInMeters = -1;

        public double StartInMeters
        {
            get { return m_StartInMeters; }
            set
            {
                if ( value != m_StartInMeters )
                {
                    m_StartInMeters = value;
                    NotifyChange();
                }
            }
        }

        private double m_EndInMeters = -1;

        public double EndInMeters
        {
            get { return m_EndInMeters; }
            set
            {
                if ( value != m_EndInMeters )
                {
                    m_EndInMeters = value;
                    // Assigning DefaultValue() while BaseLine is set makes this setter replace it
                    // with the full baseline length through a nested assignment. A sketched
                    // baseline uses BaseLine.GetLength(). Otherwise, if BaselineAsFeature is set,
                    // the length comes from LengthOfBaseLine, turned into chainage by
                    // MeterToChainage when StartEnd is false and BaseLineObjectItem is set. With
                    // no feature for an unsketched baseline the default stays. The nested call
                    // notifies, then this call notifies again.
                    if ( m_EndInMeters == DefaultValue() && BaseLine != null )
                    {
                        if ( !SketchedBaseline )
                        {
                            var baseLine = BaselineAsFeature;
                            if ( baseLine != null )
                            {
                                var baseLineObjectItem = BaseLineObjectItem;
                                if ( !StartEnd && baseLineObjectItem != null )
                                {
                                    EndInMeters = BaseLineObjectItem.MeterToChainage( BaseLineObjectItem.LengthOfBaseLine( BaselineAsFeature ) );
                                }
                                else
                                {
                                    EndInMeters = BaseLineObjectItem.LengthOfBaseLine( BaselineAsFeature );
                                }
                            }
                        }
                        else
                        {
                            EndInMeters = BaseLine.GetLength();
                        }
                    }

                    NotifyChange();
                }
            }
        }

        /// <summary>
        /// Both depths default to 25 per side. LongSectionToolOptions.Reset overwrites them from
        /// its own settings after calling Reset here.
        /// </summary>
        private double m_ForwardInMeter = 25;

        public double ForwardInMeter
        {
            get { return m_ForwardInMeter; }
            set
            {
                if ( value != m_ForwardInMeter )
                {
                    m_ForwardInMeter = value;
                    NotifyChange();
                }
            }
        }

        private double m_BackwardInMeter = 25;

        public double BackwardInMeter
        {
            get { return m_BackwardInMeter; }
            set
            {
                if ( value != m_BackwardInMeter )
                {
                    m_BackwardInMeter = value;
                    NotifyChange();
                }
            }
        }

        private bool m_SelectingBaseline;

        public bool SelectingBaseline
        {
            get { return m_SelectingBaseline; }
            set
            {
                if ( value != m_SelectingBaseline )
                {
                    m_SelectingBaseline = value;
                    NotifyChange();
                }
            }
        }

        private bool m_DrawingBaseline;

        public bool DrawingBaseline
        {
            get { return m_DrawingBaseline; }
            set
            {
                if ( value != m_DrawingBaseline )
                {
                    m_DrawingBaseline = value;
                    NotifyChange();
                }
            }
        }

        private bool m_EditingBaseline;

        public bool EditingBaseline
        {
            get { return m_EditingBaseline; }
            set
            {
                if ( value != m_EditingBaseline )
                {
                    m_EditingBaseline = value;
                    NotifyChange();
                }
            }
        }

        private bool m_SketchedBaseline;

        public bool SketchedBaseline
        {
            get { return m_SketchedBaseline; }
            set
            {
                if ( value != m_SketchedBaseline )
                {
                    m_SketchedBaseline = value;
                    NotifyChange();
                }
            }
        }

        private bool m_UpdatingWindow;

        public bool UpdatingWindow
        {
            get { return m_UpdatingWindow; }
            set
            {
                if ( value != m_UpdatingWindow )
                {
                    m_UpdatingWindow = value;
                    NotifyChange();
                }
            }
        }

        private bool m_CanUpdateWindow;

        public bool CanUpdateWindow
        {
            get { return m_CanUpdateWindow; }
            set
            {
                if ( value != m_CanUpdateWindow )
                {
                    m_CanUpdateWindow = value;
                    NotifyChange();
                }
            }
        }

        private bool m_ChainagePossible;

        public bool ChainagePossible
        {
            get { return m_ChainagePossible; }
            set
            {

                if ( value != m_ChainagePossible )
                {
                    m_ChainagePossible = value;
                    NotifyChange();
                }
            }
        }


        private Cyvovo.Beldalio.Core.UI.BaseLineObjectItem m_BaseLineObjectItem;

        /// <summary>
        /// Unlike most setters here, this one and BaselineAsFeature raise no change notice.
        /// </summary>
        public Cyvovo.Beldalio.Core.UI.BaseLineObjectItem BaseLineObjectItem
        {
            get { return m_BaseLineObjectItem; }
            set
            {
                m_BaseLineObjectItem = value;
            }
        }

        public QuadriFeatureItem BaselineAsFeature
        {
            get { return m_baseLineAsFeature; }
            set
            {
                if ( value != m_baseLineAsFeature )
                {
                    m_baseLineAsFeature = value;
                }
            }
        }

        /// <summary>
        /// True means start and end are in meters and false means chainage, as UpdateStartEnd reads
        /// it. The initializer gives true, but Reset sets false.
        /// </summary>
        private bool m_StartEndInMeter = true;
        public bool StartEnd
        {
            get { return m_StartEndInMeter; }
            set
            {
                if ( value != m_StartEndInMeter )
                {
                    m_StartEndInMeter = value;
                    NotifyChange();
                }
            }
        }
        /// <summary>
        /// Call after flipping StartEnd. False converts the current start and end from meters to
        /// chainage, and true converts them back. Both go through the property setters, so each
        /// conversion notifies, and an end that comes out equal to DefaultValue() is replaced by
        /// the baseline length.
        /// </summary>
        public void UpdateStartEnd()
        {
            if ( !m_StartEndInMeter )
            {
                StartInMeters = BaseLineObjectItem.MeterToChainage( StartInMeters );
                EndInMeters = BaseLineObjectItem.MeterToChainage( EndInMeters );
            }
            else
            {
                StartInMeters = BaseLineObjectItem.ChainageToMeter( StartInMeters );
                EndInMeters = BaseLineObjectItem.ChainageToMeter( EndInMeters );
            }
        }
        /// <summary>
        /// Passes the -1.0 sentinel through GetQuadriDistanceValue. This is the value the
        /// EndInMeters setter compares against to decide on filling in the full length.
        /// </summary>
        public static double DefaultValue()
        {
            return PresentationToolHelper.GetQuadriDistanceValue( -1.0 );
        }

        public override void Reset()
        {
            // Writes the backing fields directly, so neither the EndInMeters fill-in nor the
            // per-property notices run, and one NotifyChange covers them all. The mode flags,
            // SketchedBaseline, UpdatingWindow, CanUpdateWindow and BaseLineObjectItem keep their
            // values.
            m_QueryBaseline = null;
            m_Baseline = null;
            m_StartInMeters = DefaultValue();
            m_EndInMeters = DefaultValue();
            m_ForwardInMeter = PresentationToolHelper.GetQuadriDistanceValue( 25.0 );
            m_BackwardInMeter = PresentationToolHelper.GetQuadriDistanceValue( 25.0 );
            m_baseLineAsFeature = null;
            m_ChainagePossible = false;
            m_StartEndInMeter = false;
            base.NotifyChange();
        }

        protected override void OnChanged( EventArgs e )
        {
            base.OnChanged( e );
        }
    }
}
