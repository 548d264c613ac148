/*
 * Loads each project tree image by its resource name once, as the static fields initialize in
 * declaration order, and pairs it with a fixed list index running from 0 to 6.
 */
using System.Drawing;

namespace ProjectManager.Controls
{
    /// <summary>
    /// Images of the project tree nodes, loaded from the program's Properties/Resources.resx.
    /// </summary>
    public static class Icons
    {
        public static readonly FDImage Database = Load("Database", 0);
        public static readonly FDImage GroupView = Load("GroupView", 1);
        public static readonly FDImage Alarm = Load("Alarm", 2);
        public static readonly FDImage ChannelData = Load("ChannelData", 3);
        public static readonly FDImage Tag_OnOff = Load("Tag_OnOff", 4);
        public static readonly FDImage Tag_Analog = Load("Tag_Analog", 5);
        public static readonly FDImage AlarmState_On = Load("AlarmState_On", 6);

        private static FDImage Load(string name, int index)
        {
            // A name missing from the resources gives null from GetObject, and the cast lets that
            // null through to FDImage.
            Image img = (Image)LORBEREX.Properties.Resources.ResourceManager.GetObject(name);
            return new FDImage(img, index);
        }
    }
}
