/*
 * Two UI render modes, Professional with value 0, System with 1.
 */
using System.Windows.Forms;

namespace PluginCore
{
    public enum UiRenderMode
    {
        Professional,
        System,
    }
}
