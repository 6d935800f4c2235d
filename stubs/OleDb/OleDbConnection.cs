// Stand-in for System.Data.OleDb, which Mono does not implement. Compiled into the
// application, these classes shadow Mono's and hand the work to Mono.Data.Sqlite:
// DirectoryServices.mdb is an SQLite file. Only the members that the site calls are here.
namespace System.Data.OleDb
{
	using System;
	using System.Data;
	using Mono.Data.Sqlite;

	/// <summary>
	/// Connection to the SQLite file named by the connection string's Data Source.
	/// </summary>
	public class OleDbConnection : System.ComponentModel.Component
	{
		internal SqliteConnection objSqlite;

		static OleDbConnection()
		{
			// Jet functions that SQLite lacks
			SqliteFunction.RegisterFunction(typeof(JetSwitch));
			SqliteFunction.RegisterFunction(typeof(JetIsDate));
			SqliteFunction.RegisterFunction(typeof(JetMid));
		}

		public OleDbConnection(string strConnection)
		{
			string strFile = string.Empty;
			foreach(string strPart in strConnection.Split(';'))
			{
				string[] arrPair = strPart.Split(new char[]{'='}, 2);
				if(arrPair[0].Trim().ToLower() == "data source")
					strFile = arrPair[1].Trim();
			}
			objSqlite = new SqliteConnection("Data Source=" + strFile + ";Version=3;Default Timeout=30");
		}

		public void Open()
		{
			objSqlite.Open();
		}

		public void Close()
		{
			objSqlite.Close();
		}

		/// <summary>
		/// Begins a deferred transaction: like Jet, it locks nothing until it writes.
		/// </summary>
		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(objSqlite.BeginTransaction(IsolationLevel.ReadCommitted));
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
				objSqlite.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Transaction on one connection.
	/// </summary>
	public class OleDbTransaction
	{
		internal SqliteTransaction objSqlite;

		internal OleDbTransaction(SqliteTransaction objTransaction)
		{
			objSqlite = objTransaction;
		}

		public void Commit()
		{
			objSqlite.Commit();
		}

		public void Rollback()
		{
			objSqlite.Rollback();
		}
	}
}
