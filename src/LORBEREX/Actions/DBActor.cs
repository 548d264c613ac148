/*
 * Wraps one ADO.NET connection and one command for a database holding three tables (group
 * definitions, tag data and alarm data), and offers creation, connection, DDL execution and query
 * helpers. Subclasses create dbConnection and dbCommand and fill dbConnectionStringBuilder.
 * ConnectDatabase then opens the connection, binds the command to it and subscribes to
 * StateChange, whose handler keeps IsConnected current. Each Execute* helper runs its SQL only
 * while connected, and it reports failures to the main form's output list instead of throwing.
 * Each helper then yields false, null, an empty list or a cleared table. The higher-level helpers
 * build SQL text by concatenation and send it through these Execute* methods.
 */
namespace LORBEREX.Actions
{
	using LORBEREX.Dialogs;
	using PluginCore.Localization;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	/// <summary>
	/// ShowTagsValuesByGroup, GetMinDateTime, GetMaxDateTime, DropAllTable and DeleteAllTableData
	/// compare against or use these names, so the SQL and the grid bindings share one spelling.
	/// </summary>
	public class TableName
	{
		// 表名称定义，必须与DataGridView的DataSource的DataTable名称一致
		public const string GroupDef = "group_definition";
		public const string TagData = "tag_data";
		public const string AlarmData = "alarm_data";
	}

	/// <summary>
	/// Owns dbConnection and dbCommand once a subclass has created them, and releases both in
	/// Dispose.
	/// </summary>
	public abstract class DBActor : IDisposable
	{
		/// <summary>
		/// 数据库连接定义字符串变量。
		/// </summary>
		protected DbConnectionStringBuilder dbConnectionStringBuilder;

		/// <summary>
		/// Created by the subclass constructor and reused for every connect, disconnect and resume;
		/// ConnectDatabase gives it its connection string from dbConnectionStringBuilder.
		/// </summary>
		protected DbConnection dbConnection;

		/// <summary>
		/// 定义数据库命令类的变量，用来执行相应的SQL命令
		/// </summary>
		protected DbCommand dbCommand;

		/// <summary>
		/// 数据库名称
		/// </summary>
		protected string databaseName;
		protected string provider;

		/// <summary>
		/// 数据源
		/// </summary>
		protected string datasource;

		/// <summary>
		/// 用户名
		/// </summary>
		protected string usrname;
		protected string password;

		/// <summary>
		/// 与数据库是否连接状态标志
		/// </summary>
		protected bool isconnected;

		/// <summary>
		/// 数据库类型
		/// </summary>
		protected DatabaseType dbtype;

		/// <summary>
		/// 属性IsConnected使用的锁变量。
		/// </summary>
		private object lockobj;

		/// <summary>
		/// Implementations create the database, connect to it and create its tables in that order,
		/// because CreateTable can only run over an open connection.
		/// </summary>
		public abstract void CreateAndConnectDB(string dbname);
		/// <summary>
		/// 创建数据库
		/// </summary>
		/// <returns></returns>
		protected abstract bool CreateDatabase();

		/// <summary>
		/// 数据库是否已经连接
		/// </summary>
		/// <returns></returns>
		public virtual bool IsConnected
		{
			get
			{
				// The handler dbConnection_StateChange writes this flag when the connection
				// changes state, while the Execute* helpers read it, so both sides go through the
				// same lock.
				lock (this.lockobj)
				{
					return this.isconnected;
				}
			}
			private set
			{
				lock (this.lockobj)
				{
					this.isconnected = value;
				}
			}
		}

		/// <summary>
		/// 默认构造函数
		/// </summary>
		public DBActor()
		{
			this.dbtype = DatabaseType.None;
			this.provider = "";

			this.datasource = "";
			this.usrname = "";
			this.password = "";

			this.databaseName = "";
			this.isconnected = false;
			// The lock object must exist before any IsConnected access; both constructors create
			// it.
			this.lockobj = new object();
		}

		/// <summary>
		/// 带用户名和密码的构造函数
		/// </summary>
		public DBActor(string usrname, string password)
		{
			this.dbtype = DatabaseType.None;
			this.provider = "";

			this.datasource = "";
			this.usrname = usrname;
			this.password = password;

			this.isconnected = false;
			// This constructor leaves databaseName unset, so it stays null until a subclass
			// assigns it.
			this.lockobj = new object();
		}

		/// <summary>
		/// 创建当前数据库中的表格
		/// </summary>
		/// <returns>布尔变量，如果是true表示操作成功</returns>
		protected virtual bool CreateTable()
		{
			//step 1： 创建group_definition组定义表格
			string tablestr = "CREATE TABLE group_definition "
							 + "( GroupName nvarchar(20) NULL"
							 + ", GroupType int NULL"
							 + ", UpdateRate int NULL"
							 + ", GroupDescription nvarchar(128) NULL"
							 + ", StartDate datetime NULL);";
			// Each CREATE returns at its first failure, so tables created by earlier steps stay in
			// place; ExecuteSQLDLLCommand also returns false without running anything when not
			// connected.
			if (this.ExecuteSQLDLLCommand(tablestr) == false)
			{
				return false;
			}

			//step 2：创建tag_data信号数据表格
			tablestr = "CREATE TABLE tag_data "
					 + "( Update_Date nvarchar(10) NULL"
					 + ", Update_Time nvarchar(10) NULL"
					 + ", GroupName nvarchar(20) NULL"
					 + ", MachineID nvarchar(128) NULL"
					 + ", PhoneNo nvarchar(30) NULL"
					 + ", DI nvarchar(64) NULL"
					 + ", DO nvarchar(64) NULL"
					 + ", AI nvarchar(255) NULL"
					 + ", AO nvarchar(255) NULL"
					 + ", [COUNTER] nvarchar(255) NULL"
					 + ", StartDate datetime NULL);";
			// COUNTER is bracketed so that the name is not read as a keyword.
			if (this.ExecuteSQLDLLCommand(tablestr) == false)
			{
				return false;
			}

			//step 3：创建alarm_data报警数据表格
			tablestr = "CREATE TABLE alarm_data "
					 + "( Update_Date nvarchar(10) NULL"
					 + ", Update_Time nvarchar(10) NULL"
					 + ", GroupName nvarchar(20) NULL"
					 + ", MachineID nvarchar(128) NULL"
					 + ", PhoneNo nvarchar(30) NULL"
					 + ", Message nvarchar(255) NULL"
					 + ", StartDate datetime NULL);";
			if (this.ExecuteSQLDLLCommand(tablestr) == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 数据库已经存在，按照给定的路径连接到数据库中
		/// </summary>
		protected virtual void ConnectDatabase()
		{
			// The builder is filled by the subclass override before this base step runs, so its
			// ConnectionString is the full provider and file string.
			this.dbConnection.ConnectionString = this.dbConnectionStringBuilder.ConnectionString;
			// The handler keeps IsConnected in step with the connection; Open below raises
			// StateChange, which sets IsConnected to true.
			this.dbConnection.StateChange += dbConnection_StateChange;

			this.dbConnection.Open();
			// The command is bound only after Open succeeds; if Open throws, the command keeps its
			// previous connection.
			this.dbCommand.Connection = this.dbConnection;
		}

		/// <summary>
		/// 关闭数据库连接
		/// </summary>
		public virtual void DisconnectDatabase()
		{
			// Only an open connection is closed; a closed or broken one is left as is, and a close
			// error is reported rather than thrown.
			if (this.dbConnection.State == ConnectionState.Open)
			{
				try
				{
					this.dbConnection.Close();
				}
				catch (DbException e)
				{
					var msg = TextHelper.GetString("Info.UnCloseDbConn");
					Globals.MainForm.OutputMsgList.AddMsgByTime(msg + "\r\nMessage: " + e.Message);
				}
			}
		}

		/// <summary>
		/// 恢复数据库连接，如果当前连接状态不是Open，就先关闭，再按照预定的ConnectionString连接到数据库中。
		/// </summary>
		public virtual void ResumeConnectDatabase()
		{
			// A connection in any state other than Open, such as Broken, is first closed so that
			// Open can be called again.
			if (this.dbConnection.State != ConnectionState.Open)
			{
				try
				{
					if (this.dbConnection.State != ConnectionState.Closed)
						this.dbConnection.Close();

					// The stored connection string is reused when present and rebuilt from the
					// builder only when it is empty.
					if (String.IsNullOrEmpty(this.dbConnection.ConnectionString))
					{
						this.dbConnection.ConnectionString = dbConnectionStringBuilder.ConnectionString;
					}
					this.dbConnection.Open();
					this.dbCommand.Connection = this.dbConnection;
				}
				catch (Exception)
				{
					// Any failure while reopening leaves the connection closed; the StateChange
					// handler then keeps IsConnected false.
					this.dbConnection.Close();
				}
			}
		}

		/// <summary>
		/// 执行指定的SQL语句，如定义数据库表格，删除，更新或新增数据表格，不包括检索数据。
		/// 注 意 ：本方法出错后自动写入LOG产品报表文件
		/// </summary>
		/// <param name="commandstr">SQL语句</param>
		/// <returns>成功与否的布尔变量，如果是true表示操作成功。</returns>
		public virtual bool ExecuteSQLDLLCommand(string commandstr)
		{
			try
			{
				this.dbCommand.CommandText = commandstr;
				// When not connected, nothing runs and false is returned with no message.
				if (this.IsConnected == true)
				{
					this.dbCommand.ExecuteNonQuery();
					return true;
				}
			}
			catch (DbException e)
			{
				// Database errors report only the message and the command, while other exceptions
				// below also log the full exception text.
				Globals.MainForm.OutputMsgList.AddMsgByTime(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddMsgByTime(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
				Globals.MainForm.OutputMsgList.AddLog(e.ToString());
			}

			return false;
		}

		/// <summary>
		/// 执行指定的SQL语句，返回检索到的全部记录。
		/// </summary>
		/// <param name="commandstr">SQL语句</param>
		/// <returns>记录列表，每条记录为一个object数组。</returns>
		public virtual List<object[]> ExecuteSQLCommand(string commandstr)
		{
			// The list is returned empty when not connected, when the query has no rows, or on
			// error; rows read before an error stay in it.
			var recordList = new List<object[]>();
			try
			{
				this.dbCommand.CommandText = commandstr;
				if (this.IsConnected == true)
				{
					using (DbDataReader datareader = this.dbCommand.ExecuteReader())
					{
						if (datareader.HasRows)
						{
							while (datareader.Read())
							{
								// Each record has one slot per result column, and GetValues fills
								// it in column order, with DBNull for null fields.
								var record = new object[datareader.FieldCount];
								datareader.GetValues(record);
								recordList.Add(record);
							}
						}
						datareader.Close();
					}
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddLog(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
			}

			return recordList;
		}

		/// <summary>
        /// ExecuteSQLCommand执行指定的SQL语句以后，如果有返回结果，填入DataTable变量中。
		/// </summary>
		/// <param name="commandstr">SQL语句</param>
		/// <param name="datatable">返回的结果集保存到这个变量中</param>
		public virtual void ExecuteSQLCommand(string commandstr, ref DataTable datatable)
		{
			try
			{
				this.dbCommand.CommandText = commandstr;
				// This overload reads the isconnected field directly rather than through the
				// property.
				if (this.isconnected == true)
				{
					using (IDataReader datareader = this.dbCommand.ExecuteReader())
					{
						// Load adds to whatever the table already holds, so callers pass an empty
						// table when they want only this result; the table must not be null.
						datatable.Load(datareader);
					}
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddLog(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
				// After a failure the table is emptied, so callers see no partial result.
				datatable.Clear();
			}
		}

		/// <summary>
		/// ExecuteSQLCommand执行指定的SQL语句以后，返回结果的DbDataReader。
		/// </summary>
		/// <param name="commandstr">SQL语句</param>
		/// <param name="datareader">返回的结果集保存到这个变量中</param>
		public virtual void ExecuteSQLCommand(string commandstr, ref DbDataReader datareader)
		{
			try
			{
				this.dbCommand.CommandText = commandstr;
				if (this.IsConnected == true)
				{
					// The caller owns the returned reader and must close it. When not connected,
					// the passed reader is left unchanged, and on error it is set to null.
					datareader = this.dbCommand.ExecuteReader();
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddLog(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
				datareader = null;
			}
		}

		/// <summary>
		/// ExecuteScalarSQLCommand执行指定的SQL语句以后返回结果集中的第一行第一列的数值数据。
		/// 注意：结果的数据格式为Object需要用户进行下一步转换到指定的数据格式。
		/// </summary>
		/// <param name="commandstr"></param>
		/// <returns></returns>
		public virtual object ExecuteScalarSQLCommand(string commandstr)
		{
			object result = null;
			try
			{
				this.dbCommand.CommandText = commandstr;
				if (this.IsConnected == true)
				{
					// The result stays null when not connected or on error; a database NULL in the
					// first cell comes back as DBNull.
					result = this.dbCommand.ExecuteScalar();
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddLog(e.Message);
				Globals.MainForm.OutputMsgList.AddLog("Command: " + commandstr +
													  "DataSource:" + dbCommand.Connection.DataSource);
			}

			return result;

		}

		/// <summary>
		/// 如果You are calling a function that can not be canceled, using Cancel has no effect.
		/// </summary>
		public virtual void CancleExecuteSQLCommand()
		{
			try
			{
				// Any exception from Cancel is swallowed, so calling this with no running command
				// is harmless.
				this.dbCommand.Cancel();
			}
			catch
			{ }
		}

		private void dbConnection_StateChange(object sender, StateChangeEventArgs e)
		{
			// ConnectionState is a flag set, so masking out Broken treats a Broken state the same
			// as Closed: Broken alone (16) masked gives 0, which equals Closed.
			if ((e.CurrentState & ~ConnectionState.Broken) == ConnectionState.Closed)
			{
				this.IsConnected = false;
			}

			if (e.CurrentState == ConnectionState.Open)
			{
				this.IsConnected = true;
			}
		}

		/// <summary>
		/// 如果没有调用Close方法，使用Dispose方法
		/// </summary>
		public void Dispose()
		{
			if (this.dbConnection != null)
			{
				// Disposing the connection also closes it, so Dispose does not need
				// DisconnectDatabase first.
				this.dbConnection.Dispose();
			}

			if (this.dbCommand != null)
			{
				this.dbCommand.Dispose();
			}
		}

		/// <summary>
        /// 将datastr插入到指定的表格中
        /// code including quotation
		/// </summary>
		/// <param name="tablename"></param>
		/// <param name="datastr"></param>
		public bool InsertData(string tablename, string datastr)
		{
			// datastr is inserted as given, so it must already be a comma-separated list of SQL
			// literals, with quotes around text values, in the table's column order.
			string commandstr = "INSERT INTO " + tablename + " VALUES ( " + datastr + " )";
			return this.ExecuteSQLDLLCommand(commandstr);
		}

		/// <summary>
        /// Execute alter command
		/// </summary>
        /// <param name="tablename">table name</param>
        /// <param name="defstr">alter definition string</param>
		public bool AlterTable(string tablename, string defstr)
		{
			string commandstr = "ALTER TABLE " + tablename + " ADD " + defstr;
			return this.ExecuteSQLDLLCommand(commandstr);
		}

		/// <summary>
        /// get current table total records
		/// </summary>
		/// <param name="tablename"></param>
		/// <returns></returns>
		public double RecordsTotalCount(string tablename)
		{
			string commandstr = "SELECT COUNT(*) as TotalCount FROM " + tablename
								+ ";";
			object recordcount = ExecuteScalarSQLCommand(commandstr);
			// A null scalar (not connected or failed query) converts to 0, so callers cannot tell
			// an empty table from a failed count.
			return Convert.ToDouble(recordcount);
		}

		/// <summary>
		/// 按照指定的条件清除一定范围内的数据记录
		/// </summary>
        /// <param name="tablename">table name</param>
		/// <param name="whereCondiction">string value include command</param>
		public bool DeleteWithWhereCondiction(string tablename, string whereCondiction)
		{
			// whereCondiction is placed after WHERE as given and must be a complete SQL condition.
			string commandstr = "DELETE FROM " + tablename +
								" WHERE " + whereCondiction + ";";
			return this.ExecuteSQLDLLCommand(commandstr);
		}

		/// <summary>
		/// 显示指定数据表格的全部记录
		/// </summary>
		/// <param name="datatable"></param>
		/// <param name="tablename"></param>
		public void ShowAllRecordsByTableName(ref DataTable datatable, string tablename)
		{
			string commandstr = "SELECT * FROM " + tablename;
			this.ExecuteSQLCommand(commandstr, ref datatable);
		}

		/// <summary>
        /// get defined groups
		/// </summary>
		/// <param name="datatable">group definition table</param>
		public void ShowGroups(ref DataTable datatable)
		{
			string commandstr = "SELECT * FROM " + TableName.GroupDef;
			ExecuteSQLCommand(commandstr, ref datatable);
		}

		/// <summary>
		/// get distinct machine id by group name
		/// </summary>
		/// <param name="datatable"></param>
		/// <param name="groupname"></param>
		/// <param name="tablename"></param>
		public void ShowDistMachineID(ref DataTable datatable, string groupname, string tablename)
		{
			string commandstr = string.Empty;
			// The group name is quoted and its single quotes doubled by EscapeQuotes.
			commandstr = "SELECT DISTINCT MachineID, PhoneNo FROM " + tablename + " WHERE GroupName = '" + EscapeQuotes(groupname) + "'";
			this.ExecuteSQLCommand(commandstr, ref datatable);
		}

		/// <summary>
        /// get tag value list by selected conditions
		/// </summary>
		/// <param name="datatable"></param>
		/// <param name="groupname"></param>
		/// <param name="tablename"></param>
		/// <param name="checkedlist"></param>
		/// <param name="startdate"></param>
		/// <param name="enddate"></param>
		public void ShowTagsValuesByGroup(ref DataTable datatable,
										  string groupname,
										  string tablename,
										  List<IdPhoneElement> checkedlist,
										  DateTime startdate,
										  DateTime enddate)
		{
			string commandstr = string.Empty;
			// query format: yyyyMMddHHmmss
			string startstr = startdate.ToString("yyyyMMddHHmmss");
			string endstr = enddate.ToString("yyyyMMddHHmmss");

			string gdStr = "GroupName = '" + EscapeQuotes(groupname) + "'";

			// The checked machines become an OR list; for two items the text is "( ( MachineID
			// ='a' AND PhoneNo = '1' ) OR ( MachineID ='b' AND PhoneNo = '2' ) )".
			string phoneDef = "( ";
			foreach (IdPhoneElement item in checkedlist)
			{
				if (checkedlist.IndexOf(item) == 0)
				{
					phoneDef += "( MachineID ='" + EscapeQuotes(item.Id) + "' AND PhoneNo = '" + EscapeQuotes(item.PhoneNo) + "' )";
				}
				else
				{
					phoneDef += " OR ( MachineID ='" + EscapeQuotes(item.Id) + "' AND PhoneNo = '" + EscapeQuotes(item.PhoneNo) + "' )";
				}
			}
			phoneDef += " )";

			// Update_Date and Update_Time are joined as text and compared as text against the two
			// 14-digit bounds, so the range works only while the stored parts join into the same
			// digit order.
			string timeDef = "( Update_Date + Update_Time BETWEEN '" + startstr + "' AND '" + endstr + "' )";

			// The selected columns depend on which of the two data tables is named.
			if (tablename.Equals(TableName.TagData))
			{
                // order by 影响数据检索速度一倍时间
                commandstr = "SELECT Update_Date, Update_Time, MachineID, PhoneNo, DI, DO, AI, AO, COUNTER " +
							 " FROM " + tablename + " WHERE " + gdStr + " AND " + phoneDef + " And " + timeDef + " ORDER BY Update_Date, Update_Time, MachineID;";
			}
			if (tablename.Equals(TableName.AlarmData))
			{
                // order by 影响数据检索速度一倍时间
                commandstr = "SELECT Update_Date, Update_Time, MachineID, PhoneNo, Message" +
							 " FROM " + tablename + " WHERE " + gdStr + " AND " + phoneDef + " And " + timeDef + " ORDER BY Update_Date, Update_Time, MachineID;";
			}

			ExecuteSQLCommand(commandstr, ref datatable);
		}

		private static string EscapeQuotes(object value)
		{
			// Doubles each single quote so that a value can sit inside a quoted SQL literal; for
			// example, a'b becomes a''b, and a null value becomes an empty string.
			return value == null ? string.Empty : value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// 获得指定数据库表格的最小日期时间
		/// </summary>
		/// <param name="tablename"></param>
		/// <returns></returns>
		public object GetMinDateTime(string tablename, bool isStartDate)
		{
			string commandstr = String.Empty;
			// With isStartDate set, the StartDate column is read; otherwise, for the data tables,
			// the date and the first six characters of the time are joined. They are then
			// formatted with the mask into a date-time string and converted with CDate, so the
			// minimum is taken over real date values.
			if (!isStartDate)
			{
				if (tablename.Equals(TableName.AlarmData) || tablename.Equals(TableName.TagData))
				{
					commandstr = "SELECT MIN(CDate(Format((Update_Date + MID(Update_Time,1,6)),'####/##/## ##:##:##'))) AS 'minDataDateTime' FROM " + tablename;
				}
			}
			else
			{
				commandstr = "SELECT MIN(StartDate) From " + tablename;
			}
			return this.ExecuteScalarSQLCommand(commandstr);
		}

		/// <summary>
		/// 获得指定数据库表格的最大日期时间
		/// </summary>
		/// <param name="tablename"></param>
		/// <returns></returns>
		public object GetMaxDateTime(string tablename, bool isStartDate)
		{
			string commandstr = String.Empty;
			if (!isStartDate)
			{
				if (tablename.Equals(TableName.AlarmData) || tablename.Equals(TableName.TagData))
				{
					// Same conversion as in GetMinDateTime, taking the maximum instead.
					commandstr = "SELECT MAX(CDate(Format((Update_Date + MID(Update_Time,1,6)),'####/##/## ##:##:##'))) AS 'maxDataDateTime' FROM " + tablename;
				}
			}
			else
			{
				commandstr = "SELECT MAX(StartDate) From " + tablename;
			}
			return ExecuteScalarSQLCommand(commandstr);
		}

		/// <summary>
		/// 返回最大最小时间值
		/// </summary>
		/// <param name="tablename"></param>
		/// <returns></returns>
		public List<object[]> GetMaxMinDateTime(String tablename)
		{
			// Unlike the two methods above, this compares the joined text columns directly, so the
			// single returned row holds the maximum and minimum as strings, maximum first.
			var commandstr = "SELECT MAX(Update_Date + Update_Time) AS 'maxDataDateTime'," +
							 "MIN(Update_Date + Update_Time) AS 'minDataDateTime' FROM " + tablename;
			return ExecuteSQLCommand(commandstr);
		}

		/// <summary>
        /// get defined table start date time
		/// </summary>
        /// <param name="tablename">table name</param>
        /// <returns>start date time</returns>
		public object GetStartDateTime(string tablename)
		{
			// using recordset to avoid long time query
			string commandstr = "SELECT Top 1 StartDate FROM " + tablename;
			List<object[]> recordlist = ExecuteSQLCommand(commandstr);
			if (recordlist.Count > 0)
				return recordlist[0][0];
			else
				return null;
		}

		/// <summary>
		/// 通过SQL指令删除特定的数据表格
		/// </summary>
        /// <param name="tablename">name of table</param>
        /// <returns>success executed delete command</returns>
		protected bool DropTable(string tablename)
		{
			string commandstr = "Drop table " + tablename;
			return ExecuteSQLDLLCommand(commandstr);
		}

		/// <summary>
		/// 删除目前数据库中的所有表格，包括group_definition,tag_data,和alarm_data
		/// </summary>
		protected void DropAllTable()
		{
			// Each drop is attempted regardless of the others, and the results are ignored.
			DropTable(TableName.GroupDef);
			DropTable(TableName.TagData);
			DropTable(TableName.AlarmData);
		}

		/// <summary>
		/// 通过SQL指令清除特定表格中的内容
		/// </summary>
        /// <param name="tablename">specified table name</param>
		/// <returns>boolean result</returns>
		protected bool DeleteTableAllData(string tablename)
		{
			string commandstr = "DELETE FROM " + tablename;
			return ExecuteSQLDLLCommand(commandstr);
		}

		/// <summary>
		/// 清除目前数据库中的所有表格的内容，包括group_definition,tag_data,和alarm_data
		/// </summary>
		protected void DeleteAllTableData()
		{
			// Each delete runs regardless of the others; the table definitions remain.
			DeleteTableAllData(TableName.GroupDef);
			DeleteTableAllData(TableName.TagData);
			DeleteTableAllData(TableName.AlarmData);
		}
	}
}
