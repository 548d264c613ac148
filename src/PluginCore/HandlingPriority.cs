/*
 * Three priority levels; implicit values run High 0, Normal 1, Low 2.
 */
using System.Timers;
using System.Windows.Forms;

namespace PluginCore
{
    public enum HandlingPriority
    {
        High,
        Normal,
        Low
    }
}
