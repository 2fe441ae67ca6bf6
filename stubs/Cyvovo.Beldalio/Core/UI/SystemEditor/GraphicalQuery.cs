// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): the filter shapes of an action diagram (a "where" filter selects net elements,
// a "what" filter selects features), the queries they stand for, the external actions that run on
// a query's result, and the parameters an action's values may name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    /// <summary>
    /// A query of a diagram: RunQuery gives its result set, MergeQuery the query merged into one
    /// model query.
    /// </summary>
    public abstract class Query
    {
        public abstract object RunQuery(QuadriModel model);

        public abstract object MergeQuery(QuadriModel model);
    }

    /// <summary>
    /// The name of a parameter an action value may take its value from; Const is a constant value.
    /// </summary>
    public class ParameterName
    {
        public static readonly ParameterName Const = new ParameterName("CONST", "Constant");

        public ParameterName(string id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        public string Id { get; private set; }

        public string Caption { get; private set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>
    /// Where an action finds the values of named parameters.
    /// </summary>
    public interface IParameterSource
    {
        List<ParameterName> GetPosibleNames();

        object GetValue(string parameterId);
    }

    /// <summary>
    /// A value that is a constant (ParamName Const or none) or names a parameter.
    /// </summary>
    public class ParameteredValue
    {
        public string ParamName { get; set; }

        public object Value { get; set; }

        public bool IsConstant
        {
            get { return string.IsNullOrEmpty(ParamName) || ParamName == ParameterName.Const.Id; }
        }

        /// <summary>The name the callers use for IsConstant.</summary>
        public bool IsConstance
        {
            get { return IsConstant; }
        }

        /// <summary>
        /// The value as the attribute's value type holds it: the constant, or the parameter's
        /// value from the source; null when it cannot be had or converted.
        /// </summary>
        public object GetTypedValue(QuadriAttributeValueType valueType, IParameterSource source)
        {
            object raw = IsConstant ? Value : source?.GetValue(ParamName);
            if (raw == null)
                return null;
            string text = Convert.ToString(raw, CultureInfo.InvariantCulture);
            try
            {
                switch (valueType)
                {
                    case QuadriAttributeValueType.Integer:
                        return int.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Int64:
                        return long.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Int16:
                        return short.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Double:
                        return double.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Single:
                        return float.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Decimal:
                        return decimal.Parse(text, CultureInfo.InvariantCulture);
                    case QuadriAttributeValueType.Bool:
                        return bool.Parse(text);
                    case QuadriAttributeValueType.Date:
                    case QuadriAttributeValueType.DateTime:
                        return DateTime.Parse(text, CultureInfo.InvariantCulture);
                    default:
                        return text;
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        public override string ToString()
        {
            return IsConstant ? Convert.ToString(Value, CultureInfo.InvariantCulture) : "[" + ParamName + "]";
        }
    }
}

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes
{
    /// <summary>
    /// A filter of a diagram; an action follows a filter of the kind it supports.
    /// </summary>
    public abstract class FilterTypeShape
    {
        public string Name { get; set; }

        public Query Query { get; set; }
    }

    /// <summary>
    /// A filter on net elements.
    /// </summary>
    public class WhereShape : FilterTypeShape
    {
    }

    /// <summary>
    /// A filter on features.
    /// </summary>
    public class WhatShape : FilterTypeShape
    {
    }

    /// <summary>
    /// A diagram shape that runs an action registered from outside the editor (by id).
    /// </summary>
    public partial class ExternalActionShape
    {
        public ExternalActionShape(string actionId, Action action)
        {
            ActionId = actionId;
            ExternalActionObj = action;
        }

        public string ActionId { get; private set; }

        public Action ExternalActionObj { get; set; }

        /// <summary>
        /// An action that runs on the result of the query before it.
        /// </summary>
        [Serializable]
        public abstract partial class Action
        {
            public virtual string Name { get; set; }

            public virtual string Tooltip
            {
                get { return Name; }
            }

            /// <summary>
            /// The colour the action's shape is drawn in.
            /// </summary>
            public virtual Color BackColor
            {
                get { return SystemColors.Control; }
            }

            public virtual bool CanRun()
            {
                return true;
            }

            public virtual bool IsSupportQuery(FilterTypeShape filter)
            {
                return filter != null;
            }

            public virtual bool IsSupportQuery(Type filterType)
            {
                return typeof(FilterTypeShape).IsAssignableFrom(filterType);
            }

            /// <summary>
            /// Runs the action on the query's result; actionParam is what the diagram's runner
            /// hands every action (the start date of the run, for instance).
            /// </summary>
            public abstract void Run(Query query, QuadriModel model, object actionParam);

            /// <summary>
            /// Shows the action's settings in the parent control.
            /// </summary>
            public virtual void ShowSettings(Control parent, QuadriModel model)
            {
                parent.Controls.Clear();
                parent.Controls.Add(new Label { Text = Tooltip ?? Name, Dock = DockStyle.Fill });
            }

            public virtual void SetParamSource(IParameterSource src)
            {
            }

            public virtual Action Clone()
            {
                return (Action)MemberwiseClone();
            }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
