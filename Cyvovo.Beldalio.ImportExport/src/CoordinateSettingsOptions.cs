/*
 * Holds one CoordinateControlUserSelection and moves it to and from XML. Serialize writes the
 * decimal separator text and the decimal and column separator enum names. It then writes a
 * ColumnDefinitionList with one ColumnDefinitionInstance per column id. Deserialize reads these
 * back in the same order, starting from the reader's current node, and passes each instance
 * subtree to DeserializeColumnDefinitions, which adds it to the selection's column dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Cyvovo.Core.UI.CoordinateSelection;

namespace Cyvovo.Beldalio.ImportExport
{
    /// <summary>Information that covers the details of the coordinate selection interface.</summary>
    public class CoordinateSettingsOptions
    {
        public CoordinateSettingsOptions()
        {
            // At construction the selection is still null, so this call changes nothing.
            Reset();
        }

        /// <summary>Resets the options to its inital value.</summary>
        public void Reset()
        {
            if (m_UserSelection != null && m_UserSelection.ColumnsDefinition != null)
            {
                // Clears the dictionary in place rather than replacing it, so an instance sharing
                // this selection through Assign sees the clearing too.
                m_UserSelection.ColumnsDefinition.Clear();
            }
        }

        /// <summary>Copies contents from <paramref name="other"/> to this instance.</summary>
        /// <param name="other">Paramater to copy from.</param>
        public void Assign(CoordinateSettingsOptions other)
        {
            // Shares the other instance's selection object instead of copying it, so later edits
            // through either instance affect both.
            UserSelection = other.UserSelection;
        }

        public CoordinateControlUserSelection UserSelection
        {
            get { return m_UserSelection; }
            set { m_UserSelection = value; }
        }

        /// <summary>XML serialization.</summary>
        public void Serialize(ref XmlWriter xmlWriter)
        {
            // Requires a non-null UserSelection. The enums are written by name, the form that
            // Deserialize checks with Enum.IsDefined.
            xmlWriter.WriteElementString("DesimalSeparatorString", UserSelection.DesimalSeperatorString);
            xmlWriter.WriteElementString("DesimalSeparator", UserSelection.DesimalSeperator.ToString());
            xmlWriter.WriteElementString("ColumnSeperator", UserSelection.ColumnSeperator.ToString());

            xmlWriter.WriteStartElement("ColumnDefinitionList");
            foreach (KeyValuePair<int, ColumnDefinition> columnDefinition in UserSelection.ColumnsDefinition)
            {
                xmlWriter.WriteStartElement("ColumnDefinitionInstance");
                xmlWriter.WriteElementString("ColumnId", columnDefinition.Key.ToString());
                xmlWriter.WriteElementString("ColumnDefinition", columnDefinition.Value.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>Deserialization of xml serialized data.</summary>
        public bool Deserialize(XmlReader xmlReader)
        {
            CultureInfo invariantEnglish = CultureInfo.CreateSpecificCulture("en-US");

            // There should always be a user selection created
            if (m_UserSelection == null)
            {
                m_UserSelection = new CoordinateControlUserSelection();
            }

            // Each element is recognised only when the reader already sits on it.
            // ReadElementString leaves the reader on the following node, so these checks succeed
            // in the written order when each element directly follows the last.
            if (xmlReader.Name == "DesimalSeparatorString")
            {
                UserSelection.DesimalSeperatorString = xmlReader.ReadElementString();
            }
            if (xmlReader.Name == "DesimalSeparator")
            {
                string desString = xmlReader.ReadElementString();
                // An unknown name, or one in different letter case, is ignored and the previous
                // value is kept.
                if (Enum.IsDefined(typeof(DesimalSeperators), desString))
                {
                    UserSelection.DesimalSeperator = (DesimalSeperators)Enum.Parse(typeof(DesimalSeperators), desString);
                }
            }
            if (xmlReader.Name == "ColumnSeperator")
            {
                string columString = xmlReader.ReadElementString();
                if (Enum.IsDefined(typeof(ColumnSeperators), columString))
                {
                    UserSelection.ColumnSeperator = (ColumnSeperators)Enum.Parse(typeof(ColumnSeperators), columString);
                }
            }

            if (xmlReader.Name == "ColumnDefinitionList")
            {
                XmlReader listReader = xmlReader.ReadSubtree();
                while (listReader.ReadToFollowing("ColumnDefinitionInstance"))
                {
                    DeserializeColumnDefinitions(listReader.ReadSubtree());
                }
                // Closing the subtree reader leaves the outer reader on the end of
                // ColumnDefinitionList.
                listReader.Close();
            }
            // Always reports success, whether or not any element matched.
            return true;
        }

        /// <summary>Deserialization of xml serialized data.</summary>
        public void DeserializeColumnDefinitions(XmlReader xmlReader)
        {
            int columnId = 0;
            ColumnDefinition columnDefinition = ColumnDefinition.TBD;

            // The two checks are not else-if, so a ColumnDefinition that directly follows ColumnId
            // is read in the same pass.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "ColumnId")
                    {
                        // A failed parse leaves columnId at 0, since TryParse sets it to 0 on
                        // failure.
                        int.TryParse(xmlReader.ReadElementString(), out columnId);
                    }
                    if (xmlReader.Name == "ColumnDefinition")
                    {
                        string colDefString = xmlReader.ReadElementString();
                        if (Enum.IsDefined(typeof(ColumnDefinition), colDefString))
                        {
                            columnDefinition = (ColumnDefinition)Enum.Parse(typeof(ColumnDefinition), colDefString);
                        }
                    }
                }
            }

            // The first entry wins: for two instances with ColumnId 2, the definition read first
            // is kept. An instance without a valid definition is stored as TBD.
            if (!UserSelection.ColumnsDefinition.ContainsKey(columnId))
            {
                UserSelection.ColumnsDefinition.Add(columnId, columnDefinition);
            }
        }

        #region -------- Memeber variables ----------

        private CoordinateControlUserSelection m_UserSelection;

        #endregion
    }
}
