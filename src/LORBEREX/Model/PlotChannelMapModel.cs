/*
 * Holds only a static Instance field, which the empty constructor leaves unassigned.
 */
namespace LORBEREX.Model
{
    public class PlotChannelMapModel
    {
        public static PlotChannelMapModel Instance;
        public PlotChannelMapModel()
        {
           
        }
    }
}
