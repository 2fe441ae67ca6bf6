/*
 * Holds two grid import/export settings, a cell size and an interpolation flag, and reads and
 * writes them as XML elements. Reset sets the defaults (size 0, interpolation on), and Assign
 * copies both values from another instance. Serialize writes both elements with en-US number
 * formatting so that Deserialize can read them back.
 */
using System;

using System.Xml;
using System.Globalization;



namespace Cyvovo.Beldalio.ImportExport
{
    public class GRIDSettingsOptions
    {
        public GRIDSettingsOptions()
        {
            Reset();
        }

        public void Reset()
        {
            m_GridSize = 0;
            m_isInterPolated = true;
        }

        public void Assign(GRIDSettingsOptions other)
        {
            this.m_GridSize = other.GridSize;
            this.m_isInterPolated = other.IsInterpolated;
        }

        public double GridSize
        {
            get
            {
                return m_GridSize;
            }
            set
            {
                m_GridSize = value;
            }
        }

        public bool IsInterpolated
        {
            get
            {
                return m_isInterPolated;
            }
            set 
            {
                m_isInterPolated = value;
            }
        }


        /// <summary>
        /// IsInterpolated is written with bool.ToString, giving "True" or "False", which is the
        /// exact text Deserialize compares against.
        /// </summary>
        public void Serialize(ref XmlWriter xmlWriter)
        {
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en-US");

            xmlWriter.WriteElementString("GridSize", GridSize.ToString(cultureInfo));
            xmlWriter.WriteElementString("IsInterpolated", IsInterpolated.ToString());
        }

        /// <summary>
        /// Handles the element the reader is on. ReadElementString moves past that element, so a
        /// GridSize element followed directly by IsInterpolated is read in one call. Returns false
        /// and reads nothing when neither name matches.
        /// </summary>
        public bool Deserialize(XmlReader xmlReader)
        {
            // AllowDecimalPoint alone rejects signs and exponents: "2.5" sets 2.5, but "-1" leaves
            // GridSize unchanged while the method still returns true.
            NumberStyles numberStyles = NumberStyles.AllowDecimalPoint;
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en-US");

            bool result = false;

            if (xmlReader.Name == "GridSize")
            {
                if (Double.TryParse(
                        xmlReader.ReadElementString(),
                        numberStyles,
                        cultureInfo,
                        out double temp)
                    )
                {
                    this.GridSize = temp;
                }

                result = true;
            }

            if (xmlReader.Name == "IsInterpolated")
            {
                string buffer = xmlReader.ReadElementString();

                IsInterpolated = (buffer == bool.TrueString);

                result = true;
            }

            return result;
        }

        private double m_GridSize;
        private bool m_isInterPolated;
    }
}
