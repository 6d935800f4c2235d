// Stand-in for System.Data.OleDb (see OleDbConnection.cs): runs the site's Jet SQL on SQLite,
// through JetSql, with the positional ? parameters in the order they were added.
namespace System.Data.OleDb
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Mono.Data.Sqlite;

	/// <summary>
	/// This stub's enum holds only these three members, numbered 0 to 2, unlike the
	/// System.Data.OleDb enum, which has many more, each set to an OLE DB type code.
	/// </summary>
	public enum OleDbType
	{
		Char,
		Date,
		Integer
	}

	public class OleDbParameter
	{
		private object objValue;

		public OleDbParameter()
		{
		}

		/// <summary>
		/// The name is dropped here, while the OleDb class keeps it as ParameterName.
		/// </summary>
		public OleDbParameter(string strName, object objParamValue)
		{
			objValue = objParamValue;
		}

		public object Value
		{
			get { return objValue; }
			set { objValue = value; }
		}
	}

	public class OleDbParameterCollection
	{
		internal List<OleDbParameter> lstParameters = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter objParameter)
		{
			lstParameters.Add(objParameter);
			return objParameter;
		}

		/// <summary>
		/// Name and type are both ignored, while OleDb sets them on the new parameter.
		/// </summary>
		public OleDbParameter Add(string strName, OleDbType objType)
		{
			return Add(new OleDbParameter());
		}

		public OleDbParameter AddWithValue(string strName, object objValue)
		{
			return Add(new OleDbParameter(strName, objValue));
		}

		public void Clear()
		{
			lstParameters.Clear();
		}
	}

	/// <summary>
	/// Command on a connection; the whole result is read when it runs.
	/// </summary>
	public class OleDbCommand
	{
		private string strCommandText;
		private OleDbConnection objConnection;
		private OleDbTransaction objTransaction;
		private CommandType objCommandType = CommandType.Text;
		private OleDbParameterCollection objParameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}

		public OleDbCommand(string strText, OleDbConnection objCon)
		{
			strCommandText = strText;
			objConnection = objCon;
		}

		public OleDbCommand(string strText, OleDbConnection objCon, OleDbTransaction objTrans) : this(strText, objCon)
		{
			objTransaction = objTrans;
		}

		public string CommandText
		{
			get { return strCommandText; }
			set { strCommandText = value; }
		}

		public OleDbConnection Connection
		{
			get { return objConnection; }
			set { objConnection = value; }
		}

		public OleDbTransaction Transaction
		{
			get { return objTransaction; }
			set { objTransaction = value; }
		}

		public CommandType CommandType
		{
			get { return objCommandType; }
			set { objCommandType = value; }
		}

		public OleDbParameterCollection Parameters
		{
			get { return objParameters; }
		}

		public int ExecuteNonQuery()
		{
			int iRows = 0;
			foreach(SqliteCommand objCmd in CreateCommands())
			{
				iRows += objCmd.ExecuteNonQuery();
				objCmd.Dispose();
			}
			return iRows;
		}

		public OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public OleDbDataReader ExecuteReader(CommandBehavior objBehavior)
		{
			// Every row is read before the reader is returned, and any behavior but
			// CloseConnection is ignored; the OleDb reader streams rows from the running command.
			return new OleDbDataReader(ReadAll(), objBehavior == CommandBehavior.CloseConnection ? objConnection : null);
		}

		/// <summary>
		/// Runs the query and reads every row; each column takes the type of its values.
		/// </summary>
		internal DataTable ReadAll()
		{
			DataTable dtResult = new DataTable();
			List<object[]> lstRows = new List<object[]>();
			SqliteCommand objCmd = CreateCommands()[0];
			using(SqliteDataReader objRead = objCmd.ExecuteReader())
			{
				Type[] arrTypes = new Type[objRead.FieldCount];
				while(objRead.Read())
				{
					object[] arrValues = new object[objRead.FieldCount];
					objRead.GetValues(arrValues);
					for(int i = 0; i < arrValues.Length; i++)
					{
						if(arrValues[i] == DBNull.Value)
							continue;
						if(arrTypes[i] == null)
							arrTypes[i] = arrValues[i].GetType();
						else if(arrTypes[i] != arrValues[i].GetType())
							arrTypes[i] = typeof(object);
					}
					lstRows.Add(arrValues);
				}
				for(int i = 0; i < objRead.FieldCount; i++)
					dtResult.Columns.Add(objRead.GetName(i), arrTypes[i] ?? typeof(string));
			}
			objCmd.Dispose();
			foreach(object[] arrValues in lstRows)
				dtResult.Rows.Add(arrValues);
			return dtResult;
		}

		private List<SqliteCommand> CreateCommands()
		{
			List<SqliteCommand> lstCommands = new List<SqliteCommand>();
			foreach(KeyValuePair<string, List<int>> objStatement in JetSql.Translate(strCommandText, objParameters.lstParameters.Count))
			{
				SqliteCommand objCmd = new SqliteCommand(objStatement.Key, objConnection.objSqlite);
				if(objTransaction != null)
					objCmd.Transaction = objTransaction.objSqlite;
				foreach(int iParam in objStatement.Value)
				{
					SqliteParameter objParam = new SqliteParameter();
					objParam.Value = JetSql.ToStoredValue(objParameters.lstParameters[iParam].Value);
					objCmd.Parameters.Add(objParam);
				}
				lstCommands.Add(objCmd);
			}
			return lstCommands;
		}
	}
}
