/*
 * Holds options that choose which data a graphic rule processes, an optional selection, and
 * whether historic data is skipped.
 */
using Cyvovo.Core;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPGraphicRuleSettings
    {
        public enum SelectionType
        {
            FromDynamicQuery,
            FromSegmentEditor,
            AllDataInTheModel,
            OnlyChangedData
        }
        public SelectionType SelType = SelectionType.AllDataInTheModel;
        public QuadriSelection Selection;
        public bool SkipHistoricData = true;

        /// <summary>
        /// Restores the same values the field initializers set, so a reset instance matches a newly
        /// constructed one, with no selection.
        /// </summary>
        public void Reset()
        {
            SelType = SelectionType.AllDataInTheModel;
            Selection = null;
            SkipHistoricData = true;
        }
    }
}
