/*
 * Chooses a loader by inspecting the file: only database projects load, and any other file raises
 * an exception naming it.
 */
using System;
using System.IO;
using ProjectManager.Projects.JS;
using PluginCore.Localization;

namespace ProjectManager.Projects
{
	//
	// ProjectLoader...
	//
	class ProjectLoader
	{
		public static Project Load(string file)
		{
			if (FileInspector.IsDatabaseProject(file))
			{
				return DatabaseProject.Load(file);
			}

			throw new Exception(TextHelper.GetString("Info.UnknowProjExt") + ": " + Path.GetFileName(file));
		}
	}
}
