/*
 * Four broker states, each tagged with a color name through ColorString.
 */
namespace LORBEREX.Actions
{
    public enum BrokerState
    {
        [ColorString("Black")]
        Standby,
        [ColorString("Lime")]
        Major,
        [ColorString("Yellow")]
        Backup,
        [ColorString("Red")]
        Failed
    };
}
