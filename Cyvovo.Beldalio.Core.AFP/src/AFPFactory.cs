/*
 * Builds objects from XML tag strings: a generic factory maps each tag to a concrete subclass of T
 * and instantiates it on request, and two singletons pre-register the tags for feature rules and
 * conditions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPFactory<T> where T : class
    {
        private Dictionary<string, Type> m_xmlTag2Type = new Dictionary<string, Type>();

        /// <summary>
        /// Registration is silently skipped unless the type strictly derives from T, so T itself is
        /// rejected; a repeated tag replaces the earlier type.
        /// </summary>
        public void Register(string xmlTag, Type type)
        {
            if (type.IsSubclassOf(typeof(T)))
                m_xmlTag2Type[xmlTag] = type;
        }
        /// <summary>
        /// Returns null for an unknown tag; if construction throws, it shows the message in a
        /// dialog and also returns null.
        /// </summary>
        public T Create(string xmlTag)
        {
            try
            {
                if (m_xmlTag2Type.TryGetValue(xmlTag, out Type classType))
                    return (T)Activator.CreateInstance(classType);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return default(T);
            }

            return default(T);
        }
    }

    public class AFPFeatureRuleFactory : AFPFactory<AFPFeatureRule>
    {
        private AFPFeatureRuleFactory()
        {
            Register("SegFRule", typeof(AFPSegmentationFeatureRule));
            Register("FeatureFRule", typeof(AFPFeatureBaseConditionFeatureRule));
            Register("RefLinkPartFRule", typeof(AFPRefLinkPartFeatureRule));
        }
        /// <summary>
        /// Single shared instance; the private constructor means no other registrations exist.
        /// </summary>
        public static AFPFeatureRuleFactory Ins = new AFPFeatureRuleFactory();
    }
    public class AFPConditionFactory : AFPFactory<AFPCondition>
    {
        private AFPConditionFactory()
        {
            Register("RefLinkPartLaneCondition", typeof(RefLinkPartLaneCondition));
            Register("ExistFeatureCondition", typeof(ExistFeatureCondition));
        }
        public static AFPConditionFactory Ins = new AFPConditionFactory();
    }
}
