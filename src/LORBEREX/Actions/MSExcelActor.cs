/*
 * Exports the contents of two DataGridViews to a new Excel 8.0 workbook through the Jet OLE DB
 * provider, one worksheet per grid. ConnectDatabase must run first; it deletes any file at the
 * path and opens a connection that creates a new workbook. CreateTable then issues one CREATE
 * TABLE per bound grid from its visible columns, and AddDataRowsToTable inserts each row's visible
 * cells in the same order. The inserts reuse the command built by createSheet, so CreateTable must
 * run before AddDataRowsToTable.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using PluginCore.Localization;
using System.Data.OleDb;
using System.Globalization;

namespace LORBEREX.Actions
{
	public class MSExcelActor
	{
		private const string FileName = @"test.xls";
		private const string ProviderName = @"Microsoft.Jet.OLEDB.4.0;";
		private const string ExtendedString = @"'Excel 8.0;";
		private const string Hdr = "Yes;";
		private const string IMEX = "0';";

		private OleDbConnection dbConnection;
		private OleDbCommand dbCommand;

		private string sheetName_TagDef;
		private string sheetName_Data;
		public MSExcelActor()
		{
			this.dbConnection = null;
			this.dbCommand = null;
			// Sheet names come from localized labels with spaces turned into underscores, and
			// CREATE and INSERT use the same names.
			sheetName_TagDef = TextHelper.GetString("Label.TagDef").Replace(' ', '_');
			sheetName_Data = TextHelper.GetString("Label.DataTable").Replace(' ', '_');
		}

		public void ConnectDatabase(String filePath)
		{
			if (String.IsNullOrEmpty(filePath))
			{
				return;
			}

			if (File.Exists(filePath))
			{
				// Any existing file at the path is deleted first, so each export starts a new
				// workbook.
				File.Delete(filePath);
			}
			String connectString = @"Data Source=" + filePath +
									@";Provider=Microsoft.Jet.OLEDB.4.0;" +
									@"Extended Properties='Excel 8.0;HDR=Yes;IMEX=0';";
			this.dbConnection = new OleDbConnection(connectString);
			this.dbConnection.Open();
		}

		public void DisconnectDatabase()
		{
			if (this.dbConnection != null)
			{
				this.dbConnection.Close();
			}
		}

		public bool CreateTable(DataGridView dataGridView_TagDef, DataGridView dataGridView_Data)
		{
			bool result = true;

			try
			{
				// A grid with no data source gets no sheet; an error in either sheet is reported
				// and yields false.
				if (dataGridView_TagDef.DataSource != null)
				{
					createSheet(dataGridView_TagDef, sheetName_TagDef);
				}
				if (dataGridView_Data.DataSource != null)
				{
					createSheet(dataGridView_Data, sheetName_Data);
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddError(e.Message);
				result = false;
			}

			return result;
		}

		private void createSheet(DataGridView dataGridView, String sheetName)
		{
			string commandstr = "CREATE TABLE [" + sheetName + "] (";
			string separator = String.Empty;
			string strvartype;
			foreach (DataGridViewColumn column in dataGridView.Columns)
			{
				if (column.Visible)
				{
					// Columns of any type not listed below default to VarChar; DateTime is stored
					// as text too.
					strvartype = OleDbType.VarChar.ToString();

					switch (column.ValueType.Name)
					{
						case "String":
						case "DateTime":
							strvartype = OleDbType.VarChar.ToString();
							break;
						case "Int32":
							strvartype = OleDbType.Integer.ToString();
							break;
						case "Double":
							strvartype = OleDbType.Double.ToString();
							break;
					}

					// The header text becomes the column name, so visible headers must be unique
					// within a grid.
					commandstr += separator + "[" + column.HeaderText + "] " + strvartype;
					separator = ",";
				}
			}
			commandstr += ")";

			// This command stays on the connection and is reused by addRowsToSheet for the
			// inserts.
			dbCommand = new OleDbCommand(commandstr, this.dbConnection);
			dbCommand.ExecuteNonQuery();
		}

		public bool AddDataRowsToTable(DataGridView dataGridView_TagDef, DataGridView dataGridView_Data)
		{
			bool result = true;

			try
			{
				if (dataGridView_TagDef.DataSource != null)
				{
					addRowsToSheet(dataGridView_TagDef, sheetName_TagDef);
				}

				if (dataGridView_Data.DataSource != null)
				{
					addRowsToSheet(dataGridView_Data, sheetName_Data);
				}
			}
			catch (Exception e)
			{
				Globals.MainForm.OutputMsgList.AddError(e.Message);
				result = false;
			}

			return result;
		}

		private void addRowsToSheet(DataGridView dataGridView, String sheetName)
		{
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				string rowstr = string.Empty;
				string separator = string.Empty;
				foreach (DataGridViewCell cell in row.Cells)
				{
					// Only visible cells are written, matching the visible columns in createSheet,
					// so the values follow the sheet's column order.
					if (cell.Visible)
					{
						switch (cell.ValueType.Name)
						{
							case "Int32":
							case "Double":
								// An empty value is written as NULL, a number in the invariant
								// culture so that its decimal point is not read as a separator.
								string number = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
								rowstr += separator + (number == "" ? "NULL" : number);
								break;
							case "DateTime":
								// Dates are written as their displayed text, with single quotes
								// doubled, to match the VarChar column.
								rowstr += separator + @"'" + cell.FormattedValue.ToString().Replace("'", "''") + @"'";
								break;
							default:
								// Other values are quoted as text; cell.Value must not be null
								// here.
								rowstr += separator + @"'" + cell.Value.ToString().Replace("'", "''") + @"'";
								break;
						}
						separator = ",";
					}
				}

				// The "$" suffix names the worksheet that CREATE TABLE made.
				dbCommand.CommandText = @"INSERT INTO [" + sheetName + "$] VALUES(" + rowstr + ")";
				dbCommand.ExecuteNonQuery();
			}
		}
	}
}
