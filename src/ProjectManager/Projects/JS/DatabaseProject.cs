/*
 * Turns a saved database project file into one DatabaseProject. Load reads the whole XML document
 * through DecXmlReader, then walks the root's child elements and hands each one, by element name,
 * to a reader that fills the matching fields. Single values are stored as attributes on property
 * children and fetched through Option, so an absent value becomes an empty string. ToBool and
 * ToLong turn those strings into flags and numbers without throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LORBEREX.Actions;
using PluginCore.Utilities;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// A database logging project (.cnf file): groups and alarm groups of tags, column headers,
    /// MQ brokers, the two database settings, the modem COM port and the sender filter.
    /// </summary>
    public class DatabaseProject : Project
    {
        public string ipAddress = string.Empty;
        public string topicsFile = string.Empty;
        public string recordTime = string.Empty;
        public bool autoExec;
        public string memo = string.Empty;
        /// <summary>
        /// Gets one GroupView per GroupProperties or AlarmGroupProperties section, in file order.
        /// </summary>
        public List<GroupView> groupLists = new List<GroupView>();
        public List<GroupView> alarmLists = new List<GroupView>();
        public CustomColumnHeader grpCustomColumnHeader = new CustomColumnHeader();
        public CustomColumnHeader almCustomColumnHeader = new CustomColumnHeader();
        /// <summary>
        /// Counts every property in the last MQ_Settings section read, so it can exceed four while
        /// only broker1 to broker4 are kept; brokers the file never names stay null.
        /// </summary>
        public int brokerCount;
        public BrokerData broker1;
        public BrokerData broker2;
        public BrokerData broker3;
        public BrokerData broker4;
        // Fields, not properties: DataCollector passes them by ref.
        public DbConnSetting PrimaryDbConnSetting;
        /// <summary>
        /// Like the primary setting, this stays null when its section is absent or its Type is not
        /// understood.
        /// </summary>
        public DbConnSetting SecondaryDbConnSetting;
        /// <summary>
        /// Null unless the file has a ComSettingProperties section.
        /// </summary>
        public ComSetting smsComSetting;
        /// <summary>
        /// Starts as an empty filter so ReadPhoneNumbers can add to it directly.
        /// </summary>
        public SimFilter simFilter = new SimFilter();

        public DatabaseProject(string path)
            : base(path)
        {
        }

        /// <summary>
        /// The project's name as saved in the file; the same value as Name.
        /// </summary>
        public string DatabaseName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// Reads a project file written by DatabaseProjectWriter. Attributes the writer left out
        /// are read as empty strings; a missing database section leaves that setting null.
        /// </summary>
        public static DatabaseProject Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            // The reader is released once doc.Load has read the whole document; everything below
            // works on the in-memory tree only.
            using (DecXmlReader reader = new DecXmlReader(path, true))
            {
                doc.Load(reader);
            }

            DatabaseProject project = new DatabaseProject(path);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // Comments, text and whitespace nodes fail the as-cast and are skipped.
                XmlElement section = node as XmlElement;
                if (section == null) continue;

                // Names are matched case-sensitively, and unlisted names are ignored, so an
                // unknown section does not stop loading; a repeated group section adds another
                // group, while a repeated database or COM section replaces the earlier value.
                switch (section.Name)
                {
                    case "DatabaseProperties":
                        project.ReadDatabaseProperties(section);
                        break;
                    case "MQ_Settings":
                        project.ReadBrokers(section);
                        break;
                    case "GroupProperties":
                        project.groupLists.Add(ReadGroup(section));
                        break;
                    case "AlarmGroupProperties":
                        project.alarmLists.Add(ReadGroup(section));
                        break;
                    case "GroupCustomHeaderProperties":
                        ReadCustomHeader(section, project.grpCustomColumnHeader);
                        break;
                    case "AlarmCustomHeaderProperties":
                        ReadCustomHeader(section, project.almCustomColumnHeader);
                        break;
                    case "PrimaryDbConnSettingProperties":
                        project.PrimaryDbConnSetting = ReadDbConnSetting(section);
                        break;
                    case "SecondaryDbConnSettingProperties":
                        project.SecondaryDbConnSetting = ReadDbConnSetting(section);
                        break;
                    case "ComSettingProperties":
                        // A new object for each section, so the last ComSettingProperties section
                        // wins; comNo is "" when absent.
                        project.smsComSetting = new ComSetting();
                        project.smsComSetting.comNo = Option(section, "comNo");
                        break;
                    case "PhoneNoSettingProperties":
                        // Numbers from repeated phone sections accumulate in the same list.
                        project.ReadPhoneNumbers(section);
                        break;
                }
            }
            return project;
        }

        private void ReadDatabaseProperties(XmlElement section)
        {
            // An empty saved name keeps the file name as the project's name.
            string name = Option(section, "name");
            if (name.Length > 0) this.DatabaseName = name;
            this.ipAddress = Option(section, "ipAddress");
            this.topicsFile = Option(section, "topicsFile");
            this.recordTime = Option(section, "recordTime");
            // True only for "1" or "true" in any case; an absent value reads as "" and gives
            // false.
            this.autoExec = ToBool(Option(section, "autoExec"));
            this.memo = Option(section, "memo");
        }

        /// <summary>
        /// The n-th property is broker n; the fourth and later all go to broker4, as written.
        /// </summary>
        private void ReadBrokers(XmlElement section)
        {
            // Reset so a second MQ_Settings section refills from broker1; broker fields beyond its
            // count keep values from the earlier section.
            this.brokerCount = 0;
            // Three property elements give broker1 to broker3 and a count of 3; six give a count
            // of 6, with broker4 holding the sixth.
            foreach (XmlElement property in section.GetElementsByTagName("property"))
            {
                BrokerData broker = new BrokerData();
                broker.ip = property.GetAttribute("brokerIP");
                broker.port = property.GetAttribute("port");
                this.brokerCount++;
                switch (this.brokerCount)
                {
                    case 1:
                        this.broker1 = broker;
                        break;
                    case 2:
                        this.broker2 = broker;
                        break;
                    case 3:
                        this.broker3 = broker;
                        break;
                    default:
                        this.broker4 = broker;
                        break;
                }
            }
        }

        /// <summary>
        /// Group attributes sit on the section element itself, not on property children as Option
        /// expects.
        /// </summary>
        private static GroupView ReadGroup(XmlElement section)
        {
            GroupView group = new GroupView();
            group.name = section.GetAttribute("name");
            group.updateRate = section.GetAttribute("updateRate");
            group.description = section.GetAttribute("description");
            // Each property descendant becomes one channel in file order; a missing attribute
            // reads as "", matching ChannelData's defaults.
            foreach (XmlElement property in section.GetElementsByTagName("property"))
            {
                ChannelData channel = new ChannelData();
                channel.nickname = property.GetAttribute("nickname");
                channel.topic = property.GetAttribute("topic");
                // Saved under "type" but held as ioType.
                channel.ioType = property.GetAttribute("type");
                channel.plantNo = property.GetAttribute("plantNo");
                channel.itemNo = property.GetAttribute("itemNo");
                channel.description = property.GetAttribute("description");
                channel.description2 = property.GetAttribute("description2");
                channel.description3 = property.GetAttribute("description3");
                channel.description4 = property.GetAttribute("description4");
                group.channelList.Add(channel);
            }
            return group;
        }

        /// <summary>
        /// The nickname caption is saved under "name" and the I/O type caption under "type".
        /// </summary>
        private static void ReadCustomHeader(XmlElement section, CustomColumnHeader header)
        {
            header.nickname = Option(section, "name");
            header.topic = Option(section, "topic");
            header.ioType = Option(section, "type");
            header.plantNo = Option(section, "plantNo");
            header.itemNo = Option(section, "itemNo");
            header.description = Option(section, "description");
            header.description2 = Option(section, "description2");
            header.description3 = Option(section, "description3");
            header.description4 = Option(section, "description4");
        }

        /// <summary>
        /// Gives null for a Type other than MsAccess or MsSqlServer.
        /// </summary>
        private static DbConnSetting ReadDbConnSetting(XmlElement section)
        {
            DatabaseType type;
            // A missing Type attribute gives "", which fails to parse; numeric text parses even
            // when no named member has that value and then reaches the final return null.
            if (!Enum.TryParse(section.GetAttribute("Type"), out type)) return null;

            if (type == DatabaseType.MsAccess)
            {
                MsAccessDbConnSetting access = new MsAccessDbConnSetting(Option(section, "Dbname"));
                access.Location = Option(section, "Location");
                // Text such as "2048" becomes 2048; blank or non-numeric text gives 0 rather than
                // an error.
                access.MaxMBFileSize = ToLong(Option(section, "MaxFileSize"));
                access.MinMBDiskFreeSpace = ToLong(Option(section, "MinDiskFreeSpace"));
                access.FileFullNewDbFileEnabled = ToBool(Option(section, "FileFullNewDbFileEnabled"));
                access.FileFullDelRecordsEnabled = ToBool(Option(section, "FileFullDelRecordsEnabled"));
                access.HDFullDelOldDbEnabled = ToBool(Option(section, "HDFullDelOldDbEnabled"));
                access.HDFullDelOldRecordsEnabled = ToBool(Option(section, "HDFullDelOldRecordsEnabled"));
                return access;
            }
            if (type == DatabaseType.MsSqlServer)
            {
                MsSqlDbConnSetting sql = new MsSqlDbConnSetting(Option(section, "Dbname"));
                sql.Ip = Option(section, "Ip");
                sql.Port = Option(section, "Port");
                // The user name and password are kept encrypted in the file, so each goes through
                // the decryptor before it is stored here.
                sql.Usrname = sql.DecryptDesMethod_SqlPW(Option(section, "Usrname"));
                sql.Pwd = sql.DecryptDesMethod_SqlPW(Option(section, "Pwd"));
                return sql;
            }
            return null;
        }

        private void ReadPhoneNumbers(XmlElement section)
        {
            // Comes from the first property carrying an enable attribute; absent means the filter
            // is off.
            this.simFilter.enable = ToBool(Option(section, "enable"));
            foreach (XmlElement property in section.GetElementsByTagName("property"))
            {
                // Properties without phoneNo, such as the one carrying enable, are skipped; empty
                // and duplicate numbers are added as they are.
                if (property.HasAttribute("phoneNo"))
                {
                    this.simFilter.simNoList.Add(property.GetAttribute("phoneNo"));
                }
            }
        }

        /// <summary>
        /// Value of the first &lt;property attribute="..."/&gt; child of section, or "".
        /// </summary>
        private static string Option(XmlElement section, string attribute)
        {
            // GetElementsByTagName searches all descendants in document order; the first property
            // that has the attribute wins even when its value is empty, and later ones are never
            // read.
            foreach (XmlElement property in section.GetElementsByTagName("property"))
            {
                if (property.HasAttribute(attribute)) return property.GetAttribute(attribute);
            }
            return string.Empty;
        }

        /// <summary>
        /// "1" and "True" (any case) are true.
        /// </summary>
        private static bool ToBool(string text)
        {
            // The comparison is ordinal and exact apart from case: "TRUE" passes, " 1" or "yes" do
            // not.
            return text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        private static long ToLong(string text)
        {
            long value;
            // On failure TryParse leaves value at 0, so "", "abc" or a number beyond long's range
            // all give 0; "-5" gives -5, since Integer style allows a leading sign and surrounding
            // whitespace.
            long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }
    }
}
