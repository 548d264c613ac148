using System;
using System.IO;

namespace ProjectManager.Projects
{
    /// <summary>
    /// Tells the kind of a project file from its extension.
    /// </summary>
    public static class FileInspector
    {
        /// <summary>
        /// Database projects are saved as ".cnf" files (any letter case).
        /// </summary>
        public static bool IsDatabaseProject(string file)
        {
            return string.Equals(Path.GetExtension(file), ".cnf", StringComparison.OrdinalIgnoreCase);
        }
    }
}
