/*
 * Holds integer values for a special attribute condition: an attribute value, a TypeVeg value, a
 * Vegkategori value and an optional pair of Vegnummer bounds.
 */
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPSpecialAttributeValueCondition
    {
        public int AttributeValue { get; set; }

        public int TypeVegValue { get; set; }

        public int VegkategoriValue { get; set; }

        /// <summary>
        /// Both Vegnummer bounds are nullable and stay null when the constructor is called without
        /// them.
        /// </summary>
        public int? VegnummerMin { get; set; }

        public int? VegnummerMax { get; set; }
        public AFPSpecialAttributeValueCondition(int attValue, int typeVegValue, int vegkatValue, int? vegnumValueMin = null, int? vegnumValueMax = null)
        {
            AttributeValue = attValue;
            TypeVegValue = typeVegValue;
            VegkategoriValue = vegkatValue;
            VegnummerMin = vegnumValueMin;
            VegnummerMax = vegnumValueMax;
        }
        /// <summary>
        /// Leaves every int at 0 and both bounds at null.
        /// </summary>
        public AFPSpecialAttributeValueCondition()
        {

        }
    }
}
