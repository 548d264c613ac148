/*
 * Implements the database actor for Jet .mdb files through OLE DB. It creates the file with ADOX,
 * connects with a provider and data-source string, creates the three standard tables, and later
 * trims old rows and compacts the file with JRO. After CreateDatabase runs, datasource holds the
 * full file path, and ConnectDatabase, CompactFile, DeleteDBFile and ToString all depend on that.
 * CompactFile and DeleteDBFile close the connection before touching the file, because Jet keeps it
 * open while connected.
 */
namespace LORBEREX.Actions
{
	using System;
	using System.Data.OleDb;
	using System.IO;
    using System.Data;
    using System.Windows.Forms;
    using PluginCore.Localization;

	public class MSAccessDBActor : DBActor
	{
		/// <summary>
		/// Holds the name with ".mdb" after CreateAndConnectDB, but without it after
		/// ConnectDatabase(String).
		/// </summary>
		public string FileName
		{
			get { return this.databaseName; }
		}

		private String fileName = String.Empty;

		/// <summary>
		/// 构造函数
		/// </summary>
		public MSAccessDBActor()
		{
			this.dbtype = DatabaseType.MsAccess;
			this.provider = "Microsoft.Jet.OLEDB.4.0";
			this.datasource = "";
			this.usrname = "";
			this.password = "";
			this.databaseName = "test";

			// The base class uses these objects for every operation, so they are created before
			// any connect call.
			this.dbConnection = new OleDbConnection();
			this.dbCommand = new OleDbCommand();
		}

		/// <summary>
		/// 复制构造函数
		/// </summary>
		public MSAccessDBActor(MSAccessDBActor sourceDbActor)
		{
			this.dbConnection = new OleDbConnection();
			this.dbCommand = new OleDbCommand();

			this.dbtype = DatabaseType.MsAccess;
			this.provider = "Microsoft.Jet.OLEDB.4.0";
			this.databaseName = sourceDbActor.databaseName;
			this.datasource = sourceDbActor.datasource;
			this.usrname = sourceDbActor.usrname;
			this.password = sourceDbActor.password;

			// ConnectDatabase below rebuilds the string from the copied provider and datasource,
			// so the new actor opens its own connection to the same file.
			this.dbConnection.ConnectionString = sourceDbActor.dbConnection.ConnectionString;
			this.ConnectDatabase();
		}

		/// <summary>
		/// 带目录参数的CreateAndConnectDB
		/// </summary>
		/// <param name="dbname">数据库名称string</param>
		/// <param name="dir">数据库所在目录string</param>
		internal void CreateAndConnectDB(string dbname, string dir)
		{
			this.databaseName = dbname + ".mdb";
			this.datasource = dir;

			// 产生全局的数据库连接对象实例
			this.CreateDatabase();
			// The order matters: the file must exist before it can be opened, and the tables need
			// the open connection.
			this.ConnectDatabase();
			this.CreateTable();
		}

		/// <summary>
		/// 创建新的数据库，并将全局的数据库连接连接到指定的数据库名称
		/// </summary>
		/// <param name="dbname"></param>
		public override void CreateAndConnectDB(string dbname)
		{
			this.databaseName = dbname + ".mdb";
			// 产生全局的数据库连接对象实例

			this.CreateDatabase();
			this.ConnectDatabase();
			this.CreateTable();
		}

		/// <summary>
		/// 创建新的数据库文件
		/// </summary>
		protected override bool CreateDatabase()
		{
			// 数据库存放路径，如果该字符串存在定义，使用该字符串变量
			if (!String.IsNullOrEmpty(this.datasource) &&
				Directory.Exists(this.datasource))
			{
				// A valid directory in datasource is turned into the full file path; for example,
				// directory "data" and name "plant.mdb" become "data\plant.mdb". Otherwise the
				// project directory or the common application data folder is used.
				this.datasource = Path.Combine(this.datasource, this.databaseName);
			}
			else if (!String.IsNullOrEmpty(Globals.CurrentProject.Directory))
			{
				this.datasource = Path.Combine(Globals.CurrentProject.Directory, this.databaseName);
			}
			else
			{
				// The LorbeRexDb folder is not created here, so creating the file fails if it does
				// not exist.
				this.datasource = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
									@"\LorbeRexDb\" + this.databaseName;
			}

			try
			{
				ADOX.CatalogClass catalog = new ADOX.CatalogClass();
				string connstr = "Provider=" + this.provider + ";" + "Data Source=" + this.datasource + ";";
				// Catalog.Create makes a new empty .mdb file at datasource; an error is shown in a
				// message box and false is returned.
				catalog.Create(connstr);
				catalog = null;

				return true;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

			return false;
		}

		/// <summary>
        /// MS Access database has no username
		/// </summary>
		protected override void ConnectDatabase()
		{
			// Only the provider and the file path go into the string, since the file has no user
			// name or password.
			OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
			builder.Provider = this.provider;
			builder.DataSource = this.datasource;
			this.dbConnectionStringBuilder = builder;

			base.ConnectDatabase();
		}

		public void ConnectDatabase(String dbpath)
		{
			// A new path replaces datasource and strips ".mdb" from the file name, so
			// "x\plant.mdb" gives databaseName "plant"; reconnecting to the current path keeps
			// both.
			if (String.IsNullOrEmpty(this.datasource) || !this.datasource.Equals(dbpath))
			{
				this.datasource = dbpath;
				FileInfo finfo = new FileInfo(dbpath);
				this.databaseName = finfo.Name.Replace(".mdb", "");
			}

			this.ConnectDatabase();
		}

		/// <summary>
		/// 重载ToString()区别数据库类型
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "MS Access : " + Path.GetFileName(this.datasource);
		}

		/// <summary>
		/// 删除数据库中指定日期以前的全部数据，然后收缩.mdb文件
		/// </summary>
		/// <param name="stringDateTime"></param>
		public void TruncateFile(String stringDateTime)
		{
			// stringDateTime is placed into the SQL as given, so it must already be a valid
			// operand for comparing with the joined date and time text.
			string commandstr = "DELETE FROM tag_data WHERE Update_Date + Update_Time <= " + stringDateTime + ";";
			if (!this.ExecuteSQLDLLCommand(commandstr))
			{
				var strWarn = String.Format(TextHelper.GetString("Info.MDBTruncateFailed"), TableName.TagData);
				Globals.MainForm.OutputMsgList.AddAlarm(strWarn);
			}

			commandstr = "DELETE FROM alarm_data WHERE Update_Date + Update_Time <= " + stringDateTime + ";";
			// A failure in one table is reported as an alarm and does not stop the other delete or
			// the compaction.
			if (!this.ExecuteSQLDLLCommand(commandstr))
			{
				var strWarn = String.Format(TextHelper.GetString("Info.MDBTruncateFailed"), TableName.AlarmData);
				Globals.MainForm.OutputMsgList.AddAlarm(strWarn);
			}

			CompactFile();
		}

		/// <summary>
		/// 获取数据库的10%的数据对应的日期，超出此日期范围的数据可以认为是冷数据，需要删除
		/// </summary>
		/// <returns></returns>
		internal string GetTopTenPercentMaxDateTime()
		{
			double dataTotalCount = -1;
			double alarmTotalCount = -1;
			double recordCount = 0;

			if (dataTotalCount == -1)
			{
				dataTotalCount = RecordsTotalCount(TableName.TagData);
				// The cut-off row count is 10% of tag_data rounded down: 1234 rows give 123, and
				// fewer than 10 rows give 0, which returns an empty string.
				recordCount = Math.Floor(dataTotalCount * 0.1);
			}
			if (alarmTotalCount == -1 && recordCount == -1)
			{
				alarmTotalCount = RecordsTotalCount(TableName.AlarmData);
				recordCount = Math.Floor(alarmTotalCount * 0.1);
			}
			// 如果没有发现数据，返回空字符串
			if (recordCount == 0)
			{
				return String.Empty;
			}

			// The oldest recordCount rows, by date and time, are taken, and the latest joined
			// date-time among them marks the cut-off.
			String commandstr = "SELECT MAX(Update_Date + Update_Time) FROM (SELECT TOP " + recordCount + " * FROM " + TableName.TagData + " ORDER BY Update_Date, Update_Time);";

			var resultSet = ExecuteSQLCommand(commandstr);
			if (resultSet.Count > 0)
			{
				return (String)resultSet[0][0];
			}

			return String.Empty;
		}

		/// <summary>
		/// 压缩当前的数据库文件
		/// </summary>
		public void CompactFile()
		{
			// The compacted copy is written next to the file, for example "plant.mdb" becomes
			// "plantbak.mdb"; this assumes datasource contains ".mdb".
			string bakfileName = datasource.Remove(datasource.IndexOf(".mdb")) + @"bak.mdb";

			string dbSource = @"Provider=" + provider + ";Data Source=" + datasource;
			string dbDestination = @"Provider=" + this.provider + ";Data Source=" + bakfileName;

			JRO.JetEngineClass jet = new JRO.JetEngineClass();
			try
			{
				// The connection is closed first because the file must not be open while Jet
				// compacts it.
				this.DisconnectDatabase();
				jet.CompactDatabase(dbSource, dbDestination);
				// The compacted copy overwrites the original, the copy is removed, and the
				// connection is reopened; the failure path also tries to reconnect.
				File.Copy(bakfileName, datasource, true);
				File.Delete(bakfileName);
				this.ResumeConnectDatabase();
			}
			catch (Exception e)
			{
				var warn = TextHelper.GetString("Info.CompactMDBError");
				Globals.MainForm.OutputMsgList.AddMsgByTime(warn + "\r\nMessage: " + e.Message);
				this.ResumeConnectDatabase();
			}
		}

		public void DeleteDBFile()
		{
			this.DisconnectDatabase();

			// Jet's ".ldb" lock file beside the database is removed before the database file; any
			// file error is swallowed.
			string lockFileName = datasource.Remove(datasource.IndexOf(".mdb")) + ".ldb";
			try
			{
				if (File.Exists(lockFileName))
				{
					File.Delete(lockFileName);
				}
				if (File.Exists(datasource))
				{
					File.Delete(datasource);
				}
			}
			catch
			{ }
		}
	}
}
