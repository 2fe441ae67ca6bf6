namespace Cyvovo.Beldalio.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Contains a collection of basic options for a Beldalio Laser data import option.
    /// These options have been chosen as a collection in a UI.
    /// </summary>
    public class BasicOptions
    {
        /// <summary>
        /// Only the grid flag starts true after Reset, so a fresh instance describes a grid import
        /// until a saved or chosen value replaces it.
        /// </summary>
        private bool m_isGridSurface;

        private bool m_IsTinSurface;

        private bool m_IsPointSurface;

        private bool m_IsLas;

        /// <summary>
        /// Only meaningful for LAS input; it is saved and restored alongside IsLas but is never
        /// checked against it here.
        /// </summary>
        private bool m_IsCustomLasFormat;

        /// <summary>
        /// Reset and Assign leave this list alone, so it stays null until a caller sets it; the
        /// settings editor fills it from the task's files.
        /// </summary>
        private List<string> m_fileNames;

        /// <summary>
        /// Holds indexes chosen in a list, not LAS version numbers. The setter swaps in the
        /// caller's list, so later Reset or Assign calls clear and refill that shared list.
        /// </summary>
        private List<int> m_SelectedLasFormat = new List<int>();
        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public BasicOptions()
        {
            Reset();
        }
        /// <summary>
        /// Reset all boolean options to its default value.
        /// </summary>
        public void Reset()
        {
            m_isGridSurface = true;
            m_IsPointSurface = false;
            m_IsTinSurface = false;
            m_IsLas = false;
            m_IsCustomLasFormat = false;
            // Clearing rather than replacing keeps any list handed out through SelectedLasFormat
            // in step with this instance.
            m_SelectedLasFormat.Clear();
        }

        /// <summary>
        /// Assigns all basic options from another option class instance
        /// </summary>
        /// <param name="other">Another BasicOption class instance to copy all data from</param>
        public void Assign(BasicOptions other)
        {
            m_isGridSurface = other.m_isGridSurface;
            m_IsPointSurface = other.m_IsPointSurface;
            m_IsTinSurface = other.m_IsTinSurface;
            m_IsLas = other.m_IsLas;
            m_IsCustomLasFormat = other.m_IsCustomLasFormat;
            // Copies the values into this instance's own list, so later edits to the source list
            // do not show up here.
            m_SelectedLasFormat.Clear();
            foreach (int index in other.m_SelectedLasFormat)
            {
                m_SelectedLasFormat.Add(index);
            }
        }
        /// <summary>
        /// Get/Set the SelectedLas property of the same name.
        /// </summary>
        public List<int> SelectedLasFormat
        {
            get { return m_SelectedLasFormat; }
            set { m_SelectedLasFormat = value; }
        }
        /// <summary>
        /// Get/Set the GridSurface property of the same name.
        /// </summary>
        public bool IsGridSurface
        {
            get { return m_isGridSurface; }
            set { m_isGridSurface = value; }
        }
        /// <summary>
        /// Get/Set the TinSurface property of the same name.
        /// </summary>
        public bool IsTinSurface
        {
            get { return m_IsTinSurface; }
            set { m_IsTinSurface = value; }
        }
        /// <summary>
        /// Get/Set the PointSurface property of the same name.
        /// </summary>
        public bool IsPointSurface
        {
            get { return m_IsPointSurface; }
            set { m_IsPointSurface = value; }
        }
        /// <summary>
        /// Gets or sets whether the input files are of LAS format
        /// </summary>
        public bool IsLas
        {
            get { return m_IsLas; }
            set { m_IsLas = value; }
        }
        /// <summary>
        /// Gets or sets whether the custom LAS 1.4 format should be used when values outside od the range of
        /// the LAS 1.0/1.1/1.3 format are encountered.
        /// </summary>
        public bool IsCustomLasFormat
        {
            get { return m_IsCustomLasFormat; }
            set { m_IsCustomLasFormat = value; }
        }
        /// <summary>
        /// Get/Set the File Names
        /// </summary>
        public List<String> FileNames
        {
            get { return m_fileNames; }
            set { m_fileNames = value; }
        }
        /// <summary>
        /// Serialize the entire BasickOption class with all its members
        /// </summary>
        /// <param name="xmlWriter">An xml writer that can write the data</param>
        public void Serialize(ref XmlWriter xmlWriter)
        {
            // Booleans are written with bool.ToString, giving "True" or "False"; ReadBoolElement
            // relies on exactly that text.
            xmlWriter.WriteElementString("DataSetIsGrid", IsGridSurface.ToString());
            xmlWriter.WriteElementString("DataSetIsTin", IsTinSurface.ToString());
            xmlWriter.WriteElementString("DataSetIsPointCloud", IsPointSurface.ToString());
            xmlWriter.WriteElementString("DataSetIsLAS", IsLas.ToString());
            xmlWriter.WriteElementString("IsCustomLasFormat", IsCustomLasFormat.ToString());
            // The indexes are written as child elements of one wrapper, for example SelectedLas
            // holding two SelectedLasInstance elements with 0 and 2.
            xmlWriter.WriteStartElement("SelectedLas");
            foreach (int selectedIndex in SelectedLasFormat)
            {
                xmlWriter.WriteElementString("SelectedLasInstance", selectedIndex.ToString());
            }
            xmlWriter.WriteEndElement();         
        }
        /// <summary>
        /// Deserialize the entire BasicOption class with all its members.
        /// </summary>
        /// <param name="xmlReader">A reader instance that is set to the node being read.</param>
        /// <returns>true, if deserialization has been done sucessfully</returns>
        public bool Deserialize(XmlReader xmlReader)
        {
            // Returns true only for the five flag elements; a SelectedLas element is consumed but
            // still returns false.
            bool done = false;

            // The checks are not exclusive. ReadElementString moves the reader onto the next node,
            // so a following sibling can be matched in the same call.
            if (xmlReader.Name == "DataSetIsGrid")
            {
                IsGridSurface = ReadBoolElement(xmlReader);
                done = true;
            }
            if (xmlReader.Name == "DataSetIsTin")
            {
                IsTinSurface = ReadBoolElement(xmlReader);
                done = true;
            }
            if (xmlReader.Name == "DataSetIsPointCloud")
            {
                IsPointSurface = ReadBoolElement(xmlReader);
                done = true;
            }
            if (xmlReader.Name == "DataSetIsLAS")
            {
                IsLas = ReadBoolElement(xmlReader);
                done = true;
            }
            if (xmlReader.Name == "IsCustomLasFormat")
            {
                IsCustomLasFormat = ReadBoolElement(xmlReader);
                done = true;
            }
            if (xmlReader.Name == "SelectedLas")
            {
                // The search runs on a subtree reader, so only instances inside the SelectedLas
                // wrapper are read and the reader stops at the wrapper's end.
                XmlReader lasReader = xmlReader.ReadSubtree();
                while (lasReader.ReadToFollowing("SelectedLasInstance"))
                {
                    DeserializeSelectedLasFormat(lasReader.ReadSubtree());
                }  
                lasReader.Close();
            }
            return done;
        }

        private void DeserializeSelectedLasFormat(XmlReader xmlReader)
        {
            while (xmlReader.Read())
            {
                string isElement = xmlReader.ToString();
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "SelectedLasInstance")
                    {
                        int index = 0;
                        // Text that does not parse leaves index at zero, so a bad entry is stored
                        // as index 0 rather than skipped.
                        Int32.TryParse(xmlReader.ReadElementString(), out index);
                        // Adds to the list without clearing it; the caller must Reset first or
                        // indexes pile up across loads.
                        SelectedLasFormat.Add(index);
                    }
                }
            }
        }

        /// <summary>
        /// Transforms an XML element as string to its boolean value
        /// </summary>
        /// <param name="xmlReader">An XmlReader instance that is currently reading the XMl element in question</param>
        /// <returns>The boolean value of the XML element in question</returns>
        public bool ReadBoolElement(XmlReader xmlReader)
        {
            // Only the exact text "True" counts as true; "true", "1" or any other value becomes
            // false.
            return xmlReader.ReadElementString() == "True";
        }
    }
}
