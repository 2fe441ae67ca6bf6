/*
 * Text-annotation options with an added choice between aligned and linear dimensions, defaulting
 * to Aligned as the enum's zero value.
 */
using Cyvovo.Core.Tools;
using Cyvovo.Core.UnitTransformationWrapper;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class DimensionToolOptions : TextAnnotationToolOptions
    {
        private DimensionType m_dimensionType;

        public enum DimensionType
        {
            Aligned,
            Linear
        }

        public DimensionToolOptions()
        {
            
        }
        public DimensionType DrawDimensionType
        {
            get { return m_dimensionType; }
            // Unlike the other option setters, this one raises no change notification.
            set { if (value != m_dimensionType)
                {
                  m_dimensionType = value;
                }
                
            }
        }
    }
}
