using System.Drawing.Design;
using System.Security.Permissions;

namespace PluginCore
{
    /// <summary>
    /// Code pages supported
    /// </summary>
    public enum DefaultCodePage
    {
        /// <summary>
        /// Members are Windows code page numbers, usable directly with Encoding.GetEncoding.
        /// </summary>
        EightBits = 0,      // Default.
        BigEndian = 1201,   // Unicode UTF-16, big endian byte order
        LittleEndian = 1200,   // Unicode UTF-16, little endian byte order
        UTF8 = 65001     // UTF-8
    }
}
