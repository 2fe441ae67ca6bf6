/*
 * Contract for every AFP rule: naming and identity properties, loading and saving through XML
 * elements, and a Run method over a model, start date and feature-set query.
 */
using System;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public interface AFPRuleBase
    {
        AFPRuleType RuleType { get; }
        string Name { get; set; }
        string Description { get; set; }
        bool IsReadOnly { get; set; }
        string Guid { get; set; }

        bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet query);

        void LoadFromXml(XmlElement thisObjectXml);
        void SaveToXml(XmlElement thisObjectXml);
    }
}
