// Stand-in for DevExpress.Data and DevExpress.Export: sort orders, the selection and row-deleting
// events of a grid view, the filter criteria a look-up popup applies ("Field in (1,2,3)" and
// "Field = value"), and the clipboard settings of a grid view.
using System;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void RowDeletingEventHandler(object sender, RowDeletingEventArgs e);

    /// <summary>Raised before a row leaves the list; a handler that sets Cancel keeps it.</summary>
    public class RowDeletingEventArgs : CancelEventArgs
    {
        public RowDeletingEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>A condition on one property of a row: "Field in (v1, v2, ...)" or "Field = v".</summary>
    public class CriteriaOperator
    {
        private readonly string m_Field;
        private readonly string[] m_Values;

        private CriteriaOperator(string field, string[] values)
        {
            m_Field = field;
            m_Values = values;
        }

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            string text = criteria.Trim();
            int inPos = text.IndexOf(" in ", StringComparison.OrdinalIgnoreCase);
            if (inPos > 0)
            {
                string list = text.Substring(inPos + 4).Trim().TrimStart('(').TrimEnd(')');
                return new CriteriaOperator(text.Substring(0, inPos).Trim(), list.Split(',').Select(Unquote).ToArray());
            }
            int eqPos = text.IndexOf('=');
            if (eqPos > 0)
            {
                return new CriteriaOperator(text.Substring(0, eqPos).Trim(), new[] { Unquote(text.Substring(eqPos + 1)) });
            }
            throw new FormatException("Unsupported criteria: " + criteria);
        }

        private static string Unquote(string value)
        {
            return value.Trim().Trim('\'');
        }

        /// <summary>Whether row's property has one of the listed values (compared as text).</summary>
        internal bool Fits(object row)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[m_Field.Trim('[', ']')];
            string value = property == null ? null : Convert.ToString(property.GetValue(row), System.Globalization.CultureInfo.InvariantCulture);
            return m_Values.Contains(value);
        }

        public override string ToString()
        {
            return m_Field + " in (" + string.Join(",", m_Values) + ")";
        }
    }
}

namespace DevExpress.Export
{
    /// <summary>Formatted copies cell text as shown; PlainText copies the raw values.</summary>
    public enum ClipboardMode
    {
        Default,
        PlainText,
        Formatted
    }

    /// <summary>Update pastes over the selected rows; Append adds pasted rows.</summary>
    public enum PasteMode
    {
        Default,
        None,
        Append,
        Update
    }
}
