/*
 * A combo-box entry pairing an arbitrary ID with a display value, shown through ToString, which
 * gives an empty string when the display value is null.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class MyComboItem
    {
        public object ID { get; set; }
        public object DisplayValue { get; set; }

        public MyComboItem(object oID, object oDisplayValue)
        {
            ID = oID;
            DisplayValue = oDisplayValue;
        }

        public override string ToString()
        {
            if (DisplayValue == null)
            {
                return "";
            }
            else
            {
                return DisplayValue.ToString();
            }
            
        }
    }
}
