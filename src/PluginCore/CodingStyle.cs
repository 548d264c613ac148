/*
 * Two brace placement styles, with explicit values 0 and 1.
 */
namespace PluginCore
{
    public enum CodingStyle
    {
        BracesOnLine = 0,
        BracesAfterLine = 1
    }
}
