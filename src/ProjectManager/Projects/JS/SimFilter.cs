using System.Collections.Generic;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// Sender phone numbers accepted from the modem, used when enabled.
    /// </summary>
    public class SimFilter
    {
        public bool enable;
        public List<string> simNoList = new List<string>();
    }
}
