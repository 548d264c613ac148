/*
 * A System.Timers.Timer that also holds one arbitrary object in Param, null until a caller sets
 * it.
 */
namespace LORBEREX.Controls
{
    public class ArgsTimer : System.Timers.Timer
    {
        object param;

        public ArgsTimer()
        {
            param = null;
        }

        public object Param
        {
            get
            {
                return param;
            }
            set
            {
                param = value;
            }
        }
    }
}
