using System;
using System.Text;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Math;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UnitTransformationWrapper;
using Cyvovo.Core.Units.Converter;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class LongSectionToolOptions : SectionToolOptionsBase
    {

        #region ToolOptions Members

        /// <summary>
        /// The base Reset runs first; the forward and backward depths set here then replace its 25
        /// defaults.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            Units units = new Units();

            // The left depth feeds ForwardInMeter and the right depth BackwardInMeter, as the
            // depth boxes and the baseline read them, converted between the distance types 2 and 3.
            ForwardInMeter = units.Distance.Convert((DistanceType)2, LongSectionSettings.Default.DefaultSectionDepthLeft, (DistanceType)3);
            BackwardInMeter = units.Distance.Convert((DistanceType)2, LongSectionSettings.Default.DefaultSectionDepthRight, (DistanceType)3);
        }

        protected override void OnChanged( EventArgs e )
        {
            base.OnChanged( e );
        }

        #endregion
    }
}
