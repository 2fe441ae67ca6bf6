/*
 * Options for a VR presentation: transparency, level of detail, sky-and-horizon flags and the
 * scale of saved web images. Transparency, HasLevelOfDetail and WebImageResolution notify on
 * change. The sky flags are plain auto-properties, set true in the constructor and writable only
 * within the assembly.
 */
using System;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Math;
using Cyvovo.Core.UI;
using Cyvovo.Core.Log;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class VRPresentationToolOptions : ToolOptions
    {
        
        public double Transparency
        {
            get { return m_Transparency; }
            set
            {
                if ( value != m_Transparency )
                {
                    m_Transparency = value;
                    NotifyChange();
                }
            }
        }
        private double m_Transparency = 1;
        public bool HasLevelOfDetail
        {
            get { return m_HasLevelOfDetail; }
            set
            {
                if ( value != m_HasLevelOfDetail )
                {
                    m_HasLevelOfDetail = value;
                    NotifyChange();
                }
            }
        }
        private bool m_HasLevelOfDetail = false;
        /// <summary>
        /// Whether the view includes surround (sky and horizon with extra room first have been loaded)
        /// </summary>
        public bool SkyAndHorizon { get; internal set; }
        /// <summary>
        /// Whether the view includes surround (preliminary sky and horizon only)
        /// </summary>
        public bool PreliminarySkyAndHorizon { get; internal set; }
        /// <summary>
        /// Width and height of saved web images
        /// 1 = full resolution, 0.5 = 1/4 resolution, etc
        /// </summary>
        public double WebImageResolution
        {
            get { return m_WebImageResolution; }
            internal set
            {
                // Compared with a tolerance of 1e-7 rather than exactly. At 0.5, assigning
                // 0.50000001 differs by 1e-8 and changes nothing.
                if ( System.Math.Abs( value - m_WebImageResolution ) > 1e-7 )
                {
                    m_WebImageResolution = value;
                    NotifyChange();
                }
            }
        }
        /// <summary>
        /// Starts at 0, and Reset is what sets it to 0.5.
        /// </summary>
        private double m_WebImageResolution;

        public VRPresentationToolOptions()
        {
            SkyAndHorizon = PreliminarySkyAndHorizon = true;
        }

        public override void Reset()
        {
            // Transparency is written to its field, so it raises no notice of its own, while
            // WebImageResolution goes through its setter. HasLevelOfDetail and the sky flags are
            // left as they are.
            BeginUpdate();
            m_Transparency = 1;
            WebImageResolution = 0.5;
            EndUpdate();
        }

        protected override void OnChanged( EventArgs e )
        {
            base.OnChanged( e );
        }
    }
}
