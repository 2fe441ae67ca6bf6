namespace Cyvovo.Beldalio.ImportExport
{
    /// <summary>
    /// This class is managing the state of TIN settings for the laser
    /// importer. It's sole purpose is to make it easier to administer these
    /// settings.
    /// </summary>
    public class TINSettingsOptions
    {
        double m_MaxEdgeLength;
        double m_HorizontalToleranse;
        double m_VerticalToleranse;
        double m_PointRemovalPercentage;

        /// <summary>
        /// Constructor setting the TIN Settings to their default values
        /// <see cref="Reset"/>
        /// </summary>
        public TINSettingsOptions ()
        {
            Reset();
        }

        public void Reset()
        {
            m_MaxEdgeLength = 0;
        }

        /// <param name="other">The instance of the options to copy from</param>
        public void Assign(TINSettingsOptions other)
        {
            // A null other throws NullReferenceException before any value is copied.
            m_MaxEdgeLength = other.m_MaxEdgeLength;
            m_HorizontalToleranse = other.m_HorizontalToleranse;
            m_VerticalToleranse = other.m_VerticalToleranse;
            m_PointRemovalPercentage = other.m_PointRemovalPercentage;
        }

        public double MaxEdgeLength
        {
            get
            {
                return m_MaxEdgeLength;
            }
            set
            {
                m_MaxEdgeLength = value;
            }
        }

        public double HorizontalToleranse
        {
            get
            {
                return m_HorizontalToleranse;
            }
            set
            {
                m_HorizontalToleranse = value;
            }
        }

        public double VerticalToleranse
        {
            get
            {
                return m_VerticalToleranse;
            }
            set
            {
                m_VerticalToleranse = value;
            }
        }

        public double PointRemovalPercentage
        {
            get
            {
                return m_PointRemovalPercentage;
            }
            set
            {
                m_PointRemovalPercentage = value;
            }
        }

        /// <summary>
        /// This method writes the current settings as XML. The passed in
        /// XmlWriter will have its position moved.
        /// </summary>
        /// <param name="xmlWriter">The XmlWriter to use for writing</param>
        public void Serialize(ref System.Xml.XmlWriter xmlWriter)
        {
            // The en-US culture fixes '.' as the decimal separator, so 12.5 is written as "12.5"
            // on any machine culture and matches what Deserialize parses.
            System.Globalization.CultureInfo myFormatter = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            xmlWriter.WriteElementString("EdgeLength",
                MaxEdgeLength.ToString(myFormatter));
        }

        /// <summary>
        /// Deserializes the TIN settings from the XML data at the current
        /// position in the XmlReader.
        /// </summary>
        /// <returns>true if the element at the current position was a TIN setting and was read, otherwise false</returns>
        public bool Deserialize(System.Xml.XmlReader xmlReader)
        {
            System.Globalization.NumberStyles styles =
                System.Globalization.NumberStyles.Float;

            System.Globalization.CultureInfo myFormatter = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            
            bool retVal = false;
            // Any other element is left unread and false is returned, so the caller can pass it on
            // elsewhere.
            if (xmlReader.Name == "EdgeLength")
            {
                double val;
                // A sign, decimal point, exponent and surrounding whitespace are allowed, so "12.5",
                // the -1 of "no limit" and "1E3" parse; a group separator makes parsing fail. On
                // failure the current edge length is kept.
                if (double.TryParse(xmlReader.ReadElementString(), styles,
                                    myFormatter, out val))
                {
                    MaxEdgeLength = val;
                }

                // This is true even when parsing failed, because ReadElementString has already
                // consumed the element and moved the reader past it.
                retVal = true;
            }

            return retVal;
        }
    }
}
