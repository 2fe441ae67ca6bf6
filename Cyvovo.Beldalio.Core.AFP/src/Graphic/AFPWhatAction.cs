/*
 * Base for What-query actions: Run evaluates the query into a feature set and passes it, with a
 * date, to the rule a subclass put in m_afpRule.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Beldalio.Core.AFP.Properties;






namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public abstract class AFPWhatAction : AFPAction
    {
        public AFPWhatAction()
        { }

        public AFPWhatAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Query action
        public override void Run(Query query, QuadriModel model, object actionParam)
        {
            // Requires a QuadriFeatureSet result and a boxed DateTime actionParam; other types
            // throw InvalidCastException.
            QuadriFeatureSet ds = (QuadriFeatureSet)query.RunQuery(model);
            m_afpRule.Run(model, (DateTime)actionParam, ds);
        }

        public override bool IsSupportQuery(FilterTypeShape filter)
        {
            // Accepts WhatShape and its subclasses; the Type overload below needs an exact match.
            return typeof(WhatShape).IsInstanceOfType(filter);
        }

        public override bool IsSupportQuery(Type filterType)
        {
            return filterType == typeof(WhatShape);
        }
        #endregion // Query action

    }
}
