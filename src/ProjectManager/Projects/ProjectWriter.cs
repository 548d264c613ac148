using System;
using System.Globalization;
using System.Text;
using System.Xml;
using PluginCore.Utilities;

namespace ProjectManager.Projects
{
    /// <summary>
    /// Writes a project file as indented XML under a "project" root element; subclasses add their
    /// sections in the hooks. With encrypt set, the file is encoded by EncXmlWriter.
    /// </summary>
    public class ProjectWriter : EncXmlWriter
    {
        private Project project;

        public ProjectWriter(Project project, string filename, bool encrypt)
            : base(filename, Encoding.UTF8, encrypt)
        {
            this.project = project;
            this.Formatting = Formatting.Indented;
            this.Indentation = 1;
            this.IndentChar = '\t';
        }

        public Project Project
        {
            get { return this.project; }
        }

        /// <summary>
        /// Writes the whole document, then flushes and closes the writer. Call once. When
        /// encrypting, the file is written by the flush, so if writing throws before it, the file
        /// is left as it was.
        /// </summary>
        public void WriteProject()
        {
            WriteStartDocument();
            WriteStartElement("project");
            OnAfterWriteClasspaths();
            OnAfterWriteCompileTargets();
            WriteEndElement();
            WriteEndDocument();
            Flush();
            Close();
        }

        protected virtual void OnAfterWriteClasspaths()
        {
        }

        protected virtual void OnAfterWriteCompileTargets()
        {
        }

        /// <summary>
        /// Writes &lt;elementName attributeName="value"/&gt;; the value is written invariantly.
        /// </summary>
        public void WriteOption(string elementName, string attributeName, object value)
        {
            WriteStartElement(elementName);
            WriteAttributeString(attributeName, Convert.ToString(value, CultureInfo.InvariantCulture));
            WriteEndElement();
        }
    }
}
