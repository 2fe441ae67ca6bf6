/*
 * Abstract base for conditions that test either an input data set or a reference link part and
 * persist themselves to XML. IsValid returns true unless a subclass overrides it.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public abstract class AFPCondition
    {
        public abstract Boolean Test(AFPInputDataSet dataSet);
        public abstract Boolean Test(QuadriRefLinkPart rlp);

        public abstract void Save(XmlElement container, CultureInfo info);
        public abstract void Load(XmlElement conditionEl, CultureInfo info);

        public static AFPCondition Create(XmlElement node)
        {
            return null;
        }

        public virtual Boolean IsValid()
        {
            return true;
        }
    }
}
