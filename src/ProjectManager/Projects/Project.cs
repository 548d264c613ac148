using System.IO;

namespace ProjectManager.Projects
{
    /// <summary>
    /// A project opened from, or saved to, one project file.
    /// </summary>
    public class Project
    {
        public Project(string path)
        {
            this.ProjectPath = Path.GetFullPath(path);
            this.Name = Path.GetFileNameWithoutExtension(this.ProjectPath);
        }

        /// <summary>
        /// Display name; starts as the project file's name without its extension.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Full path of the project file.
        /// </summary>
        public string ProjectPath { get; private set; }

        /// <summary>
        /// Folder that holds the project file.
        /// </summary>
        public string Directory
        {
            get { return Path.GetDirectoryName(this.ProjectPath); }
        }
    }
}
