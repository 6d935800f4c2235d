// Stand-in for System.Data.OleDb (see OleDbConnection.cs): turns the Jet (Access) SQL that the
// site sends into SQLite's, and dates into the one stored form, yyyy-MM-dd HH:mm:ss.
namespace System.Data.OleDb
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using Mono.Data.Sqlite;

	internal class JetSql
	{
		private const string StoredDate = "yyyy-MM-dd HH:mm:ss";

		// update T1 a1,T2 a2 set a1.x=?, a2.y=? where ...
		private static Regex rxTwoTableUpdate = new Regex(@"^\s*update\s+(\w+)\s+(\w+)\s*,\s*(\w+)\s+(\w+)\s+set\s+(.+?)\s+where\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// Gives the SQLite statements for one Jet statement, each with the indexes of its parameters.
		/// </summary>
		public static List<KeyValuePair<string, List<int>>> Translate(string strSql, int iParams)
		{
			List<KeyValuePair<string, List<int>>> lstStatements = new List<KeyValuePair<string, List<int>>>();
			strSql = TranslateExpressions(strSql);
			Match objMatch = rxTwoTableUpdate.Match(strSql);
			if(!objMatch.Success)
			{
				List<int> lstAll = new List<int>();
				for(int i = 0; i < iParams; i++)
					lstAll.Add(i);
				lstStatements.Add(new KeyValuePair<string, List<int>>(strSql, lstAll));
				return lstStatements;
			}
			// one UPDATE a table, each row of it updated where the join's condition holds
			string[] arrSet = objMatch.Groups[5].Value.Split(',');
			string strWhere = objMatch.Groups[6].Value;
			for(int iTable = 1; iTable <= 3; iTable += 2)
			{
				string strAlias = objMatch.Groups[iTable + 1].Value;
				int iOther = 4 - iTable;
				List<string> lstSet = new List<string>();
				List<int> lstParams = new List<int>();
				int iParam = 0;
				foreach(string strSet in arrSet)
				{
					int iMarks = strSet.Split('?').Length - 1;
					if(strSet.Trim().StartsWith(strAlias + ".", StringComparison.OrdinalIgnoreCase))
					{
						lstSet.Add(strSet.Trim().Substring(strAlias.Length + 1));
						for(int i = 0; i < iMarks; i++)
							lstParams.Add(iParam + i);
					}
					iParam += iMarks;
				}
				for(int i = 0; i < strWhere.Split('?').Length - 1; i++)
					lstParams.Add(iParam + i);
				if(lstSet.Count > 0)
					lstStatements.Add(new KeyValuePair<string, List<int>>("update " + objMatch.Groups[iTable].Value + " as " + strAlias + " set " + string.Join(",", lstSet.ToArray())
						+ " where exists (select 1 from " + objMatch.Groups[iOther].Value + " as " + objMatch.Groups[iOther + 1].Value + " where " + strWhere + ")", lstParams));
			}
			return lstStatements;
		}

		private static string TranslateExpressions(string strSql)
		{
			// FROM [SELECT ...]. AS a : a derived table
			strSql = Regex.Replace(strSql, @"\[\s*(select\b[^\]]*)\]\s*\.", "($1)", RegexOptions.IgnoreCase);
			// #mm/dd/yyyy# date literals
			strSql = Regex.Replace(strSql, @"#(\d{1,2})/(\d{1,2})/(\d{4})#", delegate(Match m)
			{
				return "'" + new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)).ToString("yyyy-MM-dd") + "'";
			});
			// bare now, and Date() meaning today, both local time
			strSql = Regex.Replace(strSql, @"(?<![\w.'])now\b(?!\s*\()", "datetime('now','localtime')", RegexOptions.IgnoreCase);
			strSql = Regex.Replace(strSql, @"\bdate\(\s*\)", "date('now','localtime')", RegexOptions.IgnoreCase);
			// + joining text
			strSql = Regex.Replace(strSql, @"\+(\s*')", "||$1");
			return strSql;
		}

		/// <summary>
		/// Gives a parameter's value as it is stored: dates as yyyy-MM-dd HH:mm:ss.
		/// </summary>
		public static object ToStoredValue(object objValue)
		{
			if(objValue == null)
				return DBNull.Value;
			if(objValue is DateTime)
				return ((DateTime)objValue).ToString(StoredDate, CultureInfo.InvariantCulture);
			return objValue;
		}
	}

	/// <summary>
	/// Jet's switch(c1,v1,c2,v2,...): the value after the first true condition, else Null.
	/// </summary>
	[SqliteFunction(Name = "switch", Arguments = -1, FuncType = FunctionType.Scalar)]
	internal class JetSwitch : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			for(int i = 0; i + 1 < args.Length; i += 2)
				if(args[i] != null && args[i] != DBNull.Value && Convert.ToDouble(args[i]) != 0)
					return args[i + 1];
			return DBNull.Value;
		}
	}

	/// <summary>
	/// Jet's isdate(x): true when x is a date.
	/// </summary>
	[SqliteFunction(Name = "isdate", Arguments = 1, FuncType = FunctionType.Scalar)]
	internal class JetIsDate : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			DateTime dtValue;
			return args[0] is DateTime || (args[0] is string && DateTime.TryParse((string)args[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue)) ? 1 : 0;
		}
	}

	/// <summary>
	/// Jet's Mid(s,start,len), start counted from 1.
	/// </summary>
	[SqliteFunction(Name = "mid", Arguments = 3, FuncType = FunctionType.Scalar)]
	internal class JetMid : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if(args[0] == null || args[0] == DBNull.Value)
				return DBNull.Value;
			string strValue = args[0].ToString();
			int iStart = Math.Min(Convert.ToInt32(args[1]) - 1, strValue.Length);
			return strValue.Substring(iStart, Math.Min(Convert.ToInt32(args[2]), strValue.Length - iStart));
		}
	}
}
