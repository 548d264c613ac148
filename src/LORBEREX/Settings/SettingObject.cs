/*
 * Serializable holder of editor settings, each a public property that reads and writes a private
 * field whose initializer supplies its default. The System.ComponentModel attributes shape how a
 * property grid shows them: DisplayName sets the label, Browsable(false) hides a property, and the
 * localized attributes take their description and category text from resource keys. Because the
 * class is Serializable, every field is saved, hidden ones included.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PluginCore;
using PluginCore.Localization;

namespace LORBEREX.Settings
{
    [Serializable()]
    [DefaultProperty("AutoFilterList")]
    public class SettingObject
    {
        /// <summary>
        /// The DefaultValue attributes below set nothing; a property grid compares the current
        /// value with them to decide whether a setting shows as changed, so each initializer here
        /// must stay equal to its property's DefaultValue.
        /// </summary>
        private DefaultCodePage defaultCodePage = DefaultCodePage.UTF8;
        private LocaleVersion localeVersion = LocaleVersion.zh_TW;
        private FormWindowState windowState = FormWindowState.Maximized;
        private Point windowPosition = new Point(0, 0);
        private Size windowSize = new Size(800, 600);
        /// <summary>
        /// Read when the object is constructed, so the default is the application's startup folder
        /// at that moment, not a fixed string.
        /// </summary>
        private string latestDialogPath = Application.StartupPath;
        private bool createProjectDirectory = true;
        private string newProjectDefaultDirectory = string.Empty;
        /// <summary>
        /// Directory names left out by default; the property hands back this same array, so editing
        /// its elements changes the stored setting.
        /// </summary>
        private string[] excludedDirectories = { "obj", ".svn", "_svn", ".cvs", "_cvs", "_sgbak" };
        private string lastProjectPath = string.Empty;
        private bool autoExecuteProject = false;

        /// <summary>
        /// No LocalizedCategory here or on LocaleVersion, so a property grid files both under its
        /// default category.
        /// </summary>
        [LocalizedDescription("LORBEREX.Description.DefaultCodePage")]
        [DefaultValue(DefaultCodePage.UTF8)]
        [DisplayName("Default CodePage")]
        public DefaultCodePage DefaultCodePage
        {
            get { return this.defaultCodePage; }
            set { this.defaultCodePage = value; }
        }
        [DefaultValue(LocaleVersion.zh_TW)]
        [DisplayName("Selected Locale")]
        [LocalizedDescription("LORBEREX.Description.LocaleVersion")]
        public LocaleVersion LocaleVersion
        {
            get { return this.localeVersion; }
            set { this.localeVersion = value; }
        }
        
        [DisplayName("Window Size")]
        [LocalizedCategory("FlashDevelop.Category.State")]
        [LocalizedDescription("FlashDevelop.Description.WindowSize")]
        public Size WindowSize
        {
            get { return this.windowSize; }
            set { this.windowSize = value; }
        }
        [LocalizedCategory("FlashDevelop.Category.State")]
        [LocalizedDescription("FlashDevelop.Description.WindowState")]
        [DisplayName("Window State")]
        public FormWindowState WindowState
        {
            get { return this.windowState; }
            set { this.windowState = value; }
        }
        [DisplayName("Window Position")]
        [LocalizedCategory("FlashDevelop.Category.State")]
        [LocalizedDescription("FlashDevelop.Description.WindowPosition")]
        public Point WindowPosition
        {
            get { return this.windowPosition; }
            set { this.windowPosition = value; }
        }
        [LocalizedDescription("FlashDevelop.Description.LatestDialogPath")]
        [LocalizedCategory("FlashDevelop.Category.State")]
        [DisplayName("Last Active Path")]
        public String LatestDialogPath
        {
            get { return this.latestDialogPath; }
            set { this.latestDialogPath = value; }
        }
        /// <summary>
        /// Hidden from the property grid but still a field of the serialized object, so it persists
        /// while only code can change it.
        /// </summary>
        [Browsable(false)]
        public bool CreateProjectDirectory
        {
            get { return this.createProjectDirectory; }
            set { this.createProjectDirectory = value; }
        }
        [Browsable(false)]
        public String NewProjectDefaultDirectory
        {
            get { return this.newProjectDefaultDirectory; }
            set { this.newProjectDefaultDirectory = value; }
        }
        [DisplayName("Excluded Directories")]
        [LocalizedDescription("ProjectManager.Description.ExcludedDirectories")]
        [LocalizedCategory("ProjectManager.Category.Exclusions")]
        public String[] ExcludedDirectories
        {
            get { return this.excludedDirectories; }
            set { this.excludedDirectories = value; }
        }
        [LocalizedDescription("ProjectManager.Description.AutoExecuteProject")]
        [DisplayName("Auto Execute Project")]
        [LocalizedCategory("ProjectManager.Category.State")]
        public bool AutoExecuteProject
        {
            get { return this.autoExecuteProject; }
            set { this.autoExecuteProject = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so a fresh object can be read without a null
        /// check.
        /// </summary>
        [DisplayName("Last Project Path")]
        [LocalizedDescription("ProjectManager.Description.LatestProjectPath")]
        [LocalizedCategory("ProjectManager.Category.State")]
        public String LastProjectPath
        {
            get { return this.lastProjectPath; }
            set { this.lastProjectPath = value; }
        }
    }
}
