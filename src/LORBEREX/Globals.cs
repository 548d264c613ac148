/*
 * Gives static shortcuts to the single MainForm instance and its project state, so other classes
 * can reach the current project, project path and topic list path without holding a form
 * reference.
 */
using LORBEREX;
using ProjectManager.Projects;
using LORBEREX.Forms;
using ProjectManager.Controls;

namespace LORBEREX
{
    class Globals
    {
        public static MainForm MainForm { get { return MainForm.Instance; } }

        public static bool IsMainFormDisposed { get { return MainForm.IsMainFormDisposed; } }
        
        public static Project CurrentProject
        {
            get 
            { 
                // Returns null rather than throwing when the main form is absent or no project is
                // open.
                return (MainForm != null && MainForm.CurrentProject != null) 
                    ? MainForm.CurrentProject
                    : null;
            }
        }

        /// <summary>
        /// Unlike CurrentProject, these two accessors do no null check on the main form.
        /// </summary>
        public static string ProjectPath { get =>  MainForm.ProjectPath; set => MainForm.ProjectPath = value; }

        public static string TopicListPath { get => MainForm.TopicListPath; set => MainForm.TopicListPath = value; }
    }
}
