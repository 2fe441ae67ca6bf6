/*
 * Base for Where-query actions: Run merges the query into a net-element query and passes it, with
 * a date, to the rule in m_afpRule, which must implement IAFPNetworkRuleBase.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public abstract class AFPWhereAction : AFPAction
    {
        public AFPWhereAction()
        { }

        public AFPWhereAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Query action
        public override void Run(Query query, QuadriModel model, object actionParam)
        {
            // Throws InvalidCastException if the subclass stored a rule without this interface.
            IAFPNetworkRuleBase rule = (IAFPNetworkRuleBase)m_afpRule;
            QuadriNetElementQuery ds = (QuadriNetElementQuery)query.MergeQuery(model);
            rule.Run(model, (DateTime)actionParam, ds);
        }

        public override bool IsSupportQuery(FilterTypeShape filter)
        {
            // IsInstanceOfType matches WhereShape subclasses and returns false for null, unlike
            // the exact Type comparison below.
            return typeof(WhereShape).IsInstanceOfType(filter);
        }

        public override bool IsSupportQuery(Type filterType)
        {
            return filterType == typeof(WhereShape);
        }
        #endregion // Query action

    }
}
