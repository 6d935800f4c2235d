// Stand-in for System.Data.OleDb (see OleDbConnection.cs): a reader over results that were
// read in full when the command ran, so a reader left open locks nothing.
namespace System.Data.OleDb
{
	using System;
	using System.Data;

	/// <summary>
	/// Forward-only reader over a command's results.
	/// </summary>
	public class OleDbDataReader
	{
		private DataTable dtResult;
		private int iRow = -1;
		private OleDbConnection objCloseConnection;

		internal OleDbDataReader(DataTable dtRows, OleDbConnection objConnection)
		{
			dtResult = dtRows;
			objCloseConnection = objConnection;
		}

		public bool HasRows
		{
			get { return dtResult.Rows.Count > 0; }
		}

		public bool Read()
		{
			iRow++;
			return iRow < dtResult.Rows.Count;
		}

		public object this[int iColumn]
		{
			get { return dtResult.Rows[iRow][iColumn]; }
		}

		public object this[string strColumn]
		{
			get { return dtResult.Rows[iRow][strColumn]; }
		}

		/// <summary>
		/// Closes the connection too when the command was run with CommandBehavior.CloseConnection.
		/// </summary>
		public void Close()
		{
			if(objCloseConnection != null)
				objCloseConnection.Close();
		}
	}

	/// <summary>
	/// Fills a DataSet from its select command.
	/// </summary>
	public class OleDbDataAdapter
	{
		private OleDbCommand objSelectCommand;

		public OleDbDataAdapter()
		{
		}

		public OleDbDataAdapter(OleDbCommand objCommand)
		{
			objSelectCommand = objCommand;
		}

		public OleDbCommand SelectCommand
		{
			get { return objSelectCommand; }
			set { objSelectCommand = value; }
		}

		public int Fill(DataSet dsTarget, string strTable)
		{
			DataTable dtResult = objSelectCommand.ReadAll();
			dtResult.TableName = strTable;
			dtResult.AcceptChanges();
			dsTarget.Tables.Add(dtResult);
			return dtResult.Rows.Count;
		}
	}

	/// <summary>
	/// Quotes identifiers the way Jet does, which SQLite takes as well.
	/// </summary>
	public class OleDbCommandBuilder
	{
		public string QuoteIdentifier(string strIdentifier, OleDbConnection objConnection)
		{
			return "[" + strIdentifier.Replace("]", "]]") + "]";
		}
	}
}
