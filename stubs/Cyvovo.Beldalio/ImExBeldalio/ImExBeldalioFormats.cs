// Stand-in for the model engine's import framework (Cyvovo.Beldalio.ImExBeldalio): the base of the
// format adapters and readers that read files into a model (a QuadriModel).
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Tools;
using Cyvovo.Core.IO;

namespace Cyvovo.Beldalio.ImExBeldalio
{
    public abstract class ImExBeldalioFormatAdapterBase : ImExFormatAdapterBase
    {
        /// <summary>
        /// The value lists of shape attributes that a reader's dialog may map values to.
        /// </summary>
        protected ShapeAttributeValueLists readValueLists()
        {
            return new ShapeAttributeValueLists();
        }
    }

    public abstract class ImExBeldalioFormatReaderBase : ImExFormatReaderBase
    {
        /// <summary>
        /// The model the reader reads into.
        /// </summary>
        protected Core.QuadriModel Model
        {
            get { return (Core.QuadriModel)TargetModel; }
        }
    }
}
