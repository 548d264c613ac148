/*
 * Attaches a colour name to enum fields. GetStateColor uses reflection to find the attribute on a
 * BrokerState value's field and returns the matching Color, or Color.Empty when there is none.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace LORBEREX.Actions
{
    [AttributeUsage(
        AttributeTargets.All,
        AllowMultiple = false)]
    public class ColorString : System.Attribute
    {
        private string colorName;

        public string ColorName
        {
            get { return colorName; }
            protected set { colorName = value; }
        }

        /// <summary>
        /// The name is looked up through Color.FromName each time the property is read.
        /// </summary>
        public Color MappingColor { get { return System.Drawing.Color.FromName(this.colorName); } }

        public ColorString(string value)
        {
            this.ColorName = value;
        }

        public static Color GetStateColor(BrokerState bState)
        {
            Type aType = bState.GetType();

            //Use GetField to get a FieldInfo Object corresponding to "FirstEnumValue" (Enum)
            FieldInfo aFieldInfo = aType.GetField(bState.ToString());

            //Determine whether the FirstEnumValue field have a ColorString attribute
            if (aFieldInfo != null)
            {
                ColorString[] aColorStrings = (ColorString[])
                            aFieldInfo.GetCustomAttributes(typeof(ColorString), false);
                if (aColorStrings.Length > 0)
                {
                    // AllowMultiple is false, so at most one attribute is found.
                    return aColorStrings[0].MappingColor;
                }
                else
                {
                    return Color.Empty;
                }
            }
            else
            {
                return Color.Empty;
            }
        }
    }
}
