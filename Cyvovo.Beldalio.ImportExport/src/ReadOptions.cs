namespace Cyvovo.Beldalio.ImportExport
{
    using System.Globalization;
    using System.IO;
    using Cyvovo.Beldalio.Tools;
    using Cyvovo.Core.IO;
    using System.Xml;
    using Cyvovo.Beldalio.DataModel;
    using Cyvovo.Beldalio.ImportExport.Properties;

    /// <summary>
    /// This class contains all the import options for a laser data import.
    /// It is divided into several sub option groups. For this task to be handled by the 
    /// Beldalio File I/O component, it must be serialized to a XML.
    /// </summary>
    public class ReadOptions : ReadOptionsBase
    {
        /// <summary>
        /// The basic options part
        /// </summary>
        protected BasicOptions m_BasicOptions = new BasicOptions();

         /// <summary>
         /// The TIN options part
         /// </summary>
        protected TINSettingsOptions m_TINOptions = new TINSettingsOptions();

        /// <summary>
        /// The GRID options part
        /// </summary>
        protected GRIDSettingsOptions m_GRIDOptions = new GRIDSettingsOptions();

        /// <summary>
        /// The coordinate options part
        /// </summary>
        protected CoordinateSettingsOptions m_CoordinateOptions = new CoordinateSettingsOptions();

        /// <summary>
        /// Default constructor. No options are set automatically.
        /// </summary>
        public ReadOptions()
        {}
        ///<summary>Copy-Constructor.</summary>
        public ReadOptions(ReadOptions other)
        {
            this.Assign(other);
        }
        /// <summary>
        /// Gets called when UserOptions are disposed off
        /// </summary>
        public override void Dispose()
        {
        }
        /// <summary>
        /// Assigns all import options from another instance
        /// </summary>
        /// <param name="other">Another ReadOption object whose values should be copied from</param>
        public void Assign(ReadOptions other)
        {
            m_BasicOptions.Assign(other.m_BasicOptions);
            m_TINOptions.Assign(other.m_TINOptions);
            m_GRIDOptions.Assign(other.m_GRIDOptions);
            m_CoordinateOptions.Assign(other.m_CoordinateOptions);
        }
        /// <summary>
        /// Get the basic option instance.
        /// </summary>
        public BasicOptions BasicOption
        {
            get { return m_BasicOptions; }
        }
        /// <summary>
        /// Get the Tin option instance.
        /// </summary>
        public TINSettingsOptions TinOption
        {
            get { return m_TINOptions; }
        }
        /// <summary>
        /// Get the Grid option instance.
        /// </summary>
        public GRIDSettingsOptions GRIDOption
        {
            get { return m_GRIDOptions; }
        }
        /// <summary>
        /// Get the coordinate option instance.
        /// </summary>
        public CoordinateSettingsOptions CoordinateOption
        {
            get { return m_CoordinateOptions; }
        }
        /// <summary>
        /// Serializes all import options to string, that can be written to an XML file as XML element
        /// </summary>
        /// <returns>The serialized value of all import options</returns>
        public override string Serialize()
        {
            // The culture is created but never passed to the writers below.
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
            TextWriter stream = new StringWriter();
            XmlWriter xmlWriter = XmlWriter.Create(stream);

            xmlWriter.WriteStartElement("LaserAdapterOptions");
            // The four groups are written one after another under a single LaserAdapterOptions
            // root, and Deserialize scans for element names without regard to that order.
            m_BasicOptions.Serialize(ref xmlWriter);
            m_GRIDOptions.Serialize(ref xmlWriter);
            m_TINOptions.Serialize(ref xmlWriter);
            m_CoordinateOptions.Serialize(ref xmlWriter);
            xmlWriter.WriteEndElement();

            xmlWriter.Flush();
            // Closing the XmlWriter finishes its output into the StringWriter before the text is
            // read back.
            xmlWriter.Close();
            stream.Flush();

            return stream.ToString();
        }
        /// <summary>
        /// Deserializes the entire laser readoptions
        /// </summary>
        /// <param name="serializedAdapterSpecificOptions">The serialized options as XML</param>
        /// <returns>false, if there was nothing to deserialize</returns>
        public override bool Deserialize(string serializedAdapterSpecificOptions)
        {
            // Null, empty or whitespace input leaves every option group unchanged and returns
            // false.
            if (string.IsNullOrWhiteSpace(serializedAdapterSpecificOptions))
                return false;

            var stringReader = new StringReader(serializedAdapterSpecificOptions);
            XmlReader xmlReader = XmlReader.Create(stringReader);

            // Each group is reset first so settings missing from the XML fall back to defaults
            // instead of keeping values from an earlier load.
            m_GRIDOptions.Reset();
            m_TINOptions.Reset();
            m_CoordinateOptions.Reset();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {                    
                    // Every element is offered to all three groups; each group must ignore names
                    // it does not own.
                    m_GRIDOptions.Deserialize(xmlReader);
                    m_TINOptions.Deserialize(xmlReader);
                    m_CoordinateOptions.Deserialize(xmlReader);
                }
            }
            // Basic options are read in a second pass over the same string.
            DeserializeBasicOptionOnly(serializedAdapterSpecificOptions);            
            return true;
        }

        private void DeserializeBasicOptionOnly(string serializedAdapterSpecificOptions)
        {
            // Reset clears SelectedLasFormat, which that method only appends to, so indexes from a
            // previous load are dropped.
            m_BasicOptions.Reset();
            var stringReader = new StringReader(serializedAdapterSpecificOptions);
            XmlReader xmlReader = XmlReader.Create(stringReader);
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    m_BasicOptions.Deserialize(xmlReader);
                }
            }
        }
    }
}
