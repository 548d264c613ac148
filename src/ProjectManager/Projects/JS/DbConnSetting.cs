using LORBEREX.Actions;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// Connection setting of one database; Type tells which subclass it is.
    /// </summary>
    public abstract class DbConnSetting
    {
        public abstract DatabaseType Type { get; }
    }
}
