/*
 * Turns a DatabaseProject into sections of the XML project file through the ProjectWriter base,
 * whose WriteStartElement, WriteAttributeString, WriteOption, WriteComment and WriteEndElement
 * calls it uses throughout. OnAfterWriteClasspaths is the entry point: it runs the Write methods
 * in a fixed order, and that order is the order of the sections in the file. Every method reads
 * from the project field set in the constructor and pairs each start element with an end element,
 * so a method that returns early must do so before it opens its element.
 */
using System.Reflection;

namespace ProjectManager.Projects.JS
{
	public class DatabaseProjectWriter: ProjectWriter
	{
		/// <summary>
		/// Typed reference to the base writer's Project; every Write method reads the project's
		/// settings through it.
		/// </summary>
		private DatabaseProject project;

		/// <summary>
		/// 初始化檔案儲存Class
		/// </summary>
		/// <param name="project"></param>
		/// <param name="filename"></param>
		public DatabaseProjectWriter(DatabaseProject project, string filename)
            :base(project, filename, true)
		{
			// Taken from the base's Project rather than from the parameter; the as cast gives null
			// when that object is not a DatabaseProject, and every Write method dereferences this
			// field.
			this.project = this.Project as DatabaseProject;
		}

        /// <summary>
        /// delegate the classpaths into the build file
        /// </summary>
        protected override void OnAfterWriteClasspaths()
        {
            // Section order in the file follows these calls, so the MQ broker section sits between
            // the database and group sections; reordering the calls reorders the output.
            WriteDatabaseProperties();
            WriteBrokerProperties();
            WriteGroupProperties();
            WriteAlarmGroupProperties();
            WriteGroupCustomHeaderProperties();
            WriteAlarmCustomHeaderProperties();
            WritePrimaryDbConnSettingProperties();
            WriteSecondaryDbConnSettingProperties();
            WriteComSettingProperties();
            WritePhoneNoSettingProperties();
        }

        /// <summary>
        /// delegate the compiler directives into the build file
        /// </summary>
        protected override void OnAfterWriteCompileTargets()
        {
        }

        /// <summary>
        /// Writes one DatabaseProperties element: an appName attribute taken from the entry
        /// assembly's name, then six property options.
        /// </summary>
        public void WriteDatabaseProperties()
        {
            WriteComment(" Database Properties ");
            WriteStartElement("DatabaseProperties");

            WriteAttributeString("appName", System.Reflection.Assembly.GetEntryAssembly().GetName().Name);

            WriteOption("property", "name", this.project.DatabaseName);
            WriteOption("property", "ipAddress", this.project.ipAddress);
            WriteOption("property", "topicsFile", this.project.topicsFile);
            WriteOption("property", "recordTime", this.project.recordTime);
            // autoExec is stored as the string 1 or 0 rather than as a bool.
            WriteOption("property", "autoExec", project.autoExec ? "1" : "0");
            WriteOption("property", "memo", this.project.memo);
            WriteEndElement();
        }

        /// <summary>
        /// Writes one GroupProperties element per entry of groupLists, each preceded by its own
        /// comment; with an empty list nothing at all is written, not even the comment.
        /// </summary>
        public void WriteGroupProperties()
        {
            foreach (GroupView grps in project.groupLists)
            {
                WriteComment(" Group Properties ");
                WriteStartElement("GroupProperties");
                this.WriteAttributeString("name", grps.name);
                this.WriteAttributeString("updateRate", grps.updateRate);
                if (!string.IsNullOrEmpty(grps.description))
                {
                    this.WriteAttributeString("description", grps.description);
                }

                // One property element per channel: nickname, topic and type are always written as
                // attributes, while plantNo, itemNo and the four description fields appear only
                // when non-empty, so an absent attribute means the field was null or empty.
                foreach (ChannelData item in grps.channelList)
                {
                    WriteStartElement("property");

                    this.WriteAttributeString("nickname", item.nickname);
                    this.WriteAttributeString("topic", item.topic);
                    this.WriteAttributeString("type", item.ioType);

                    if (!string.IsNullOrEmpty(item.plantNo))
                        this.WriteAttributeString("plantNo", item.plantNo);

                    if (!string.IsNullOrEmpty(item.itemNo))
                        this.WriteAttributeString("itemNo", item.itemNo);

                    if (!string.IsNullOrEmpty(item.description))
                        this.WriteAttributeString("description", item.description);

                    if (!string.IsNullOrEmpty(item.description2))
                        this.WriteAttributeString("description2", item.description2);

                    if (!string.IsNullOrEmpty(item.description3))
                        this.WriteAttributeString("description3", item.description3);

                    if (!string.IsNullOrEmpty(item.description4))
                        this.WriteAttributeString("description4", item.description4);

                    WriteEndElement();
                }
                WriteEndElement();
            }
        }

        /// <summary>
        /// Same layout as WriteGroupProperties but over alarmLists and under the element name
        /// AlarmGroupProperties, which is all that tells the two kinds of group apart in the file;
        /// a change to the channel layout should be made in both methods.
        /// </summary>
        public void WriteAlarmGroupProperties()
        {
            foreach (GroupView grps in project.alarmLists)
            {
                WriteComment(" Alarm Group Properties ");
                WriteStartElement("AlarmGroupProperties");
                this.WriteAttributeString("name", grps.name);
                this.WriteAttributeString("updateRate", grps.updateRate);
                if (!string.IsNullOrEmpty(grps.description))
                {
                    this.WriteAttributeString("description", grps.description);
                }

                foreach (ChannelData item in grps.channelList)
                {
                    WriteStartElement("property");

                    this.WriteAttributeString("nickname", item.nickname);
                    this.WriteAttributeString("topic", item.topic);
                    this.WriteAttributeString("type", item.ioType);

                    if (!string.IsNullOrEmpty(item.plantNo))
                        this.WriteAttributeString("plantNo", item.plantNo);

                    if (!string.IsNullOrEmpty(item.itemNo))
                        this.WriteAttributeString("itemNo", item.itemNo);

                    if (!string.IsNullOrEmpty(item.description))
                        this.WriteAttributeString("description", item.description);

                    if (!string.IsNullOrEmpty(item.description2))
                        this.WriteAttributeString("description2", item.description2);

                    if (!string.IsNullOrEmpty(item.description3))
                        this.WriteAttributeString("description3", item.description3);

                    if (!string.IsNullOrEmpty(item.description4))
                        this.WriteAttributeString("description4", item.description4);

                    WriteEndElement();
                }
                WriteEndElement();
            }
        }

        /// <summary>
        /// Writes the group column header overrides only when at least one of the nine header
        /// strings is non-empty. The length sum needs every field to be non-null, since Length is
        /// read on each directly. Example: all nine empty gives nLen 0 and no section; a header
        /// with only topic set to Tag gives nLen 3 and a section holding one topic option.
        /// </summary>
        public void WriteGroupCustomHeaderProperties()
        {
            CustomColumnHeader ch = project.grpCustomColumnHeader;
            int nLen = ch.topic.Length + ch.nickname.Length + ch.ioType.Length + ch.plantNo.Length +
                ch.itemNo.Length + ch.description.Length + ch.description2.Length + ch.description3.Length + ch.description4.Length;
            if (nLen == 0)
                return;

            WriteComment(" Group Custom Header Properties ");
            WriteStartElement("GroupCustomHeaderProperties");

            // Inside the section each option is written only for a non-empty field, and the
            // nickname header is stored under the option name name.
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.nickname))
                WriteOption("property", "name", project.grpCustomColumnHeader.nickname);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.topic))
                WriteOption("property", "topic", project.grpCustomColumnHeader.topic);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.ioType))
                WriteOption("property", "type", project.grpCustomColumnHeader.ioType);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.plantNo))
                WriteOption("property", "plantNo", project.grpCustomColumnHeader.plantNo);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.itemNo))
                WriteOption("property", "itemNo", project.grpCustomColumnHeader.itemNo);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.description))
                WriteOption("property", "description", project.grpCustomColumnHeader.description);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.description2))
                WriteOption("property", "description2", project.grpCustomColumnHeader.description2);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.description3))
                WriteOption("property", "description3", project.grpCustomColumnHeader.description3);
            if (!string.IsNullOrEmpty(project.grpCustomColumnHeader.description4))
                WriteOption("property", "description4", project.grpCustomColumnHeader.description4);

            WriteEndElement(); 
        }

        /// <summary>
        /// Same rules as the group header, applied to almCustomColumnHeader under
        /// AlarmCustomHeaderProperties.
        /// </summary>
        public void WriteAlarmCustomHeaderProperties()
        {
            CustomColumnHeader ch = project.almCustomColumnHeader;
            int nLen = ch.topic.Length + ch.nickname.Length + ch.ioType.Length + ch.plantNo.Length +
                ch.itemNo.Length + ch.description.Length + ch.description2.Length + ch.description3.Length + ch.description4.Length;
            if (nLen == 0)
                return;

            WriteComment(" Alarm Custom Header Properties ");
            WriteStartElement("AlarmCustomHeaderProperties");

            if (!string.IsNullOrEmpty(ch.nickname))
                WriteOption("property", "name", ch.nickname);
            if (!string.IsNullOrEmpty(ch.topic))
                WriteOption("property", "topic", ch.topic);
            if (!string.IsNullOrEmpty(ch.ioType))
                WriteOption("property", "type", ch.ioType);
            if (!string.IsNullOrEmpty(ch.plantNo))
                WriteOption("property", "plantNo", ch.plantNo);
            if (!string.IsNullOrEmpty(ch.itemNo))
                WriteOption("property", "itemNo", ch.itemNo);
            if (!string.IsNullOrEmpty(ch.description))
                WriteOption("property", "description", ch.description);
            if (!string.IsNullOrEmpty(ch.description2))
                WriteOption("property", "description2", ch.description2);
            if (!string.IsNullOrEmpty(ch.description3))
                WriteOption("property", "description3", ch.description3);
            if (!string.IsNullOrEmpty(ch.description4))
                WriteOption("property", "description4", ch.description4);

            WriteEndElement(); 
        }

        /// <summary>
        /// Writes MQ_Settings with a count attribute and one property element per broker, each
        /// giving brokerIP and port.
        /// </summary>
        public void WriteBrokerProperties()
        {
            WriteComment(" MQ Settings ");
            WriteStartElement("MQ_Settings");
            this.WriteAttributeString("count", project.brokerCount.ToString());

            for (int i = 1; i <= project.brokerCount; ++i)
            {
                BrokerData broker;
                
                // Index i picks the broker field: 1, 2 and 3 map to broker1 to broker3 and any
                // higher value maps to broker4. Example: brokerCount 2 writes broker1 then
                // broker2; brokerCount 0 writes no property elements.
                switch (i)                
                {
                    case 1:
                        broker = project.broker1;
                        break;
                    case 2:
                        broker = project.broker2;
                        break;
                    case 3:
                        broker = project.broker3;
                        break;
                    default:
                        broker = project.broker4;
                        break;
                }

                WriteStartElement("property");

                this.WriteAttributeString("brokerIP", broker.ip);
                this.WriteAttributeString("port", broker.port);

                WriteEndElement();
            }


            // With no broker elements written, a newline and tab become the element's only content
            // before it is closed.
            if (project.brokerCount == 0)
            {
                this.WriteString("\n\t");
            }

            this.WriteEndElement();
        }

        public void WritePrimaryDbConnSettingProperties()
        {
            // The section is omitted entirely when the setting is null or its Type is None.
            if (project.PrimaryDbConnSetting != null && project.PrimaryDbConnSetting.Type != LORBEREX.Actions.DatabaseType.None)
            {
                WriteComment(" PrimaryDbConnSetting Properties ");
                WriteStartElement("PrimaryDbConnSettingProperties");
                // WriteDbConnSetting writes into the element just opened, so it must be called
                // between this start and end.
                WriteDbConnSetting(project.PrimaryDbConnSetting);
                WriteEndElement();
            }

        }
        /// <summary>
        /// Same rule as the primary section, for SecondaryDbConnSetting: a null setting or Type
        /// None leaves the section out.
        /// </summary>
        public void WriteSecondaryDbConnSettingProperties()
        {
            if (project.SecondaryDbConnSetting != null && project.SecondaryDbConnSetting.Type != LORBEREX.Actions.DatabaseType.None)
            {
                WriteComment(" SecondaryDbConnSetting Properties ");
                WriteStartElement("SecondaryDbConnSettingProperties");
                WriteDbConnSetting(project.SecondaryDbConnSetting);
                WriteEndElement();
            }

        }

        /// <summary>
        /// Writes a Type attribute on the current element, then options chosen by the setting's
        /// runtime type: MsAccessDbConnSetting gets its file name, location, size limits and
        /// full-file and full-disk flags, MsSqlDbConnSetting its server details. A setting of any
        /// other type gets only the Type attribute.
        /// </summary>
        private void WriteDbConnSetting( DbConnSetting dbConnSetting)
        {
            this.WriteAttributeString("Type", dbConnSetting.Type.ToString());
            if (dbConnSetting is MsAccessDbConnSetting)
            {
                MsAccessDbConnSetting tmpDbConnSetting = dbConnSetting as MsAccessDbConnSetting;
                WriteOption("property", "Dbname", tmpDbConnSetting.Dbname);
                WriteOption("property", "Location", tmpDbConnSetting.Location);
                // The option names MaxFileSize and MinDiskFreeSpace carry the values of
                // MaxMBFileSize and MinMBDiskFreeSpace, so the names in the file differ from the
                // property names.
                WriteOption("property", "MaxFileSize", tmpDbConnSetting.MaxMBFileSize);
                WriteOption("property", "MinDiskFreeSpace", tmpDbConnSetting.MinMBDiskFreeSpace);
                WriteOption("property", "FileFullNewDbFileEnabled", tmpDbConnSetting.FileFullNewDbFileEnabled);
                WriteOption("property", "FileFullDelRecordsEnabled", tmpDbConnSetting.FileFullDelRecordsEnabled);
                WriteOption("property", "HDFullDelOldDbEnabled", tmpDbConnSetting.HDFullDelOldDbEnabled);
                WriteOption("property", "HDFullDelOldRecordsEnabled", tmpDbConnSetting.HDFullDelOldRecordsEnabled);
            }
            else if (dbConnSetting is MsSqlDbConnSetting)
            {
                MsSqlDbConnSetting tmpDbConnSetting = dbConnSetting as MsSqlDbConnSetting;
                WriteOption("property", "Dbname", tmpDbConnSetting.Dbname);
                WriteOption("property", "Ip", tmpDbConnSetting.Ip);
                WriteOption("property", "Port", tmpDbConnSetting.Port);
                // Username and password are written as the strings EncryptDesMethod_SqlPW returns,
                // not as they are held in the setting.
                WriteOption("property", "Usrname", tmpDbConnSetting.EncryptDesMethod_SqlPW(tmpDbConnSetting.Usrname));
                WriteOption("property", "Pwd", tmpDbConnSetting.EncryptDesMethod_SqlPW(tmpDbConnSetting.Pwd));
            }

        }

        /// <summary>
        /// Always writes ComSettingProperties with one comNo option; when smsComSetting is null the
        /// port number 1 is written instead.
        /// </summary>
        public void WriteComSettingProperties()
        {
            WriteComment(" COM Port Setting Properties ");
            WriteStartElement("ComSettingProperties");

            if (project.smsComSetting != null)
            { 
                WriteOption("property", "comNo", project.smsComSetting.comNo);
            }
            else
            {
                WriteOption("property", "comNo", 1);
            }
            WriteEndElement();
        }

        /// <summary>
        /// Writes enable as 1 or 0, followed by one phoneNo option per entry of simNoList in list
        /// order; an empty list leaves only the enable option. simFilter and its list must be
        /// non-null.
        /// </summary>
        public void WritePhoneNoSettingProperties()
        {
            WriteComment(" GT-530 Phone Number Setting Properties ");
            WriteStartElement("PhoneNoSettingProperties");

            WriteOption("property", "enable", project.simFilter.enable ? "1" : "0");

            foreach (string item in project.simFilter.simNoList)
            {
                WriteOption("property", "phoneNo", item);
            }

            WriteEndElement();
        }


    }

}
