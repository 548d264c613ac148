/*
 * Static holder for the application's main form and current project. The form stays null until
 * Initialize is called, and the project stays null until it is set.
 */
using System.Windows.Forms;
using PluginCore.Managers;
using LORBEREX;
using ProjectManager.Projects;


namespace PluginCore
{
    public class PluginBase
    {
        private static Project project;
        private static Form instance;

        public static void Initialize(Form sender)
        {
            instance = sender;
        }

        public static Form MainForm
        {
            get { return instance; }
        }

        /// <summary>
        /// Current project.
        /// </summary>
        public static Project CurrentProject
        {
            get { return project; }
            set { project = value; }
        }
    }
}
