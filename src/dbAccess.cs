using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Mono.Data.SqliteClient;

/// <summary>
/// The local SQLite database (Voca1StudyList), on the same GameObject as AppController.
/// Table and column names, the value of UpdateIntoWhere and every where value are put into the
/// SQL text as they are given, so string values arrive already quoted ("'Y'", "'2026-01-01'").
/// Only UpdateIntoSpecific takes raw values, which it binds as parameters. A database NULL reads
/// back as null.
/// </summary>
public class dbAccess : MonoBehaviour
{
	// 데이터베이스 생성 스크립트: 같은 이름의 .sql 리소스 (VOCA_TEST.db -> VOCA_TEST.sql)
	const string cszScriptExtension = ".sql";

	IDbConnection dbcon;
	string szOpenedPath;
	string szLastName;

	/// <summary>
	/// The database is made from the shipped script on the first start.
	/// </summary>
	void Start()
	{
		OpenDB(AppController.dbName);
		CloseDB();
	}

	void OnDestroy()
	{
		CloseDB();
	}

	/// <summary>
	/// Opens persistentDataPath/name. A missing file, or one that holds no table yet, is built from
	/// the embedded script of the same name with the .sql extension. Opening the file that is
	/// already open keeps that connection; opening another one closes it first.
	/// </summary>
	public void OpenDB(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		szLastName = name;

		if (dbcon != null)
		{
			if (szOpenedPath == path)
				return;
			CloseDB();
		}

		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}

		bool isNew = !File.Exists(path);
		dbcon = new SqliteConnection("URI=file:" + path);
		dbcon.Open();
		szOpenedPath = path;

		if (isNew || !HasTables())
		{
			try
			{
				RunScript(name);
			}
			catch (Exception e)
			{
				// A half-built file would be taken as ready next time, so a new one is removed.
				Debug.LogError("dbAccess.OpenDB - " + name + ": " + e.Message);
				CloseDB();
				if (isNew)
				{
					File.Delete(path);
				}
				throw;
			}
		}
	}

	public void CloseDB()
	{
		if (dbcon != null)
		{
			dbcon.Close();
			dbcon.Dispose();
			dbcon = null;
		}
		szOpenedPath = null;
	}

	/// <summary>
	/// One entry per matching row, in No order; an empty array when no row matches.
	/// </summary>
	public string[] SingleSelectWhere(string tableName, string itemToSelect, string wCol, string wPar, string wValue)
	{
		return SingleSelectWhere2(tableName, itemToSelect, wCol, wPar, wValue).ToArray();
	}

	/// <summary>
	/// Same as SingleSelectWhere, as a list.
	/// </summary>
	public List<string> SingleSelectWhere2(string tableName, string itemToSelect, string wCol, string wPar, string wValue)
	{
		List<string> values = new List<string>();

		using (IDbCommand dbcmd = CreateCommand("SELECT " + itemToSelect + " FROM " + tableName + Where(wCol, wPar, wValue) + " ORDER BY rowid"))
		using (IDataReader reader = dbcmd.ExecuteReader())
		{
			while (reader.Read())
			{
				values.Add(ReadValue(reader, 0));
			}
		}

		return values;
	}

	/// <summary>
	/// The values of the first matching row, in the order of items; every entry is null when no
	/// row matches.
	/// </summary>
	public string[] MultipleSelectWhere(string tableName, string[] items, string wCol, string wPar, string wValue)
	{
		string[] values = new string[items.Length];

		using (IDbCommand dbcmd = CreateCommand("SELECT " + string.Join(", ", items) + " FROM " + tableName + Where(wCol, wPar, wValue) + " ORDER BY rowid LIMIT 1"))
		using (IDataReader reader = dbcmd.ExecuteReader())
		{
			if (reader.Read())
			{
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = ReadValue(reader, i);
				}
			}
		}

		return values;
	}

	/// <summary>
	/// Sets one column to value, which is SQL text (a number, or a string already quoted). Returns
	/// the number of rows changed.
	/// </summary>
	public int UpdateIntoWhere(string tableName, string col, string value, string wCol, string wPar, string wValue)
	{
		using (IDbCommand dbcmd = CreateCommand("UPDATE " + tableName + " SET " + col + " = " + value + Where(wCol, wPar, wValue)))
		{
			return dbcmd.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Sets cols[i] to colsValues[i]; the values are raw (not SQL text) and bound as parameters, a
	/// null value as NULL. Returns the number of rows changed.
	/// </summary>
	public int UpdateIntoSpecific(string tableName, string[] cols, string[] colsValues, string wCol, string wPar, string wValue)
	{
		if (cols.Length != colsValues.Length)
		{
			throw new ArgumentException("dbAccess.UpdateIntoSpecific - " + cols.Length + " columns but " + colsValues.Length + " values");
		}

		StringBuilder sb = new StringBuilder();
		sb.Append("UPDATE ").Append(tableName).Append(" SET ");

		using (IDbCommand dbcmd = CreateCommand(null))
		{
			for (int i = 0; i < cols.Length; i++)
			{
				if (i != 0)
				{
					sb.Append(", ");
				}
				sb.Append(cols[i]).Append(" = @v").Append(i);

				IDbDataParameter param = dbcmd.CreateParameter();
				param.ParameterName = "@v" + i;
				param.Value = (colsValues[i] != null) ? (object)colsValues[i] : DBNull.Value;
				dbcmd.Parameters.Add(param);
			}
			sb.Append(Where(wCol, wPar, wValue));

			dbcmd.CommandText = sb.ToString();
			return dbcmd.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Runs the query and returns the first column of its first row as text; an empty string when
	/// there is no row or the value is NULL, so the result can be split at once.
	/// </summary>
	public string SetQueryString(string query)
	{
		using (IDbCommand dbcmd = CreateCommand(query))
		{
			object value = dbcmd.ExecuteScalar();
			if (value == null || value is DBNull)
				return string.Empty;
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// The sum of a column over the whole table; 0 for an empty table.
	/// </summary>
	public int QuerySum(string col, string tableName)
	{
		using (IDbCommand dbcmd = CreateCommand("SELECT SUM(" + col + ") FROM " + tableName))
		{
			object value = dbcmd.ExecuteScalar();
			if (value == null || value is DBNull)
				return 0;
			return Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
	}

	static string Where(string wCol, string wPar, string wValue)
	{
		return " WHERE " + wCol + " " + wPar + " " + wValue;
	}

	static string ReadValue(IDataReader reader, int inx)
	{
		if (reader.IsDBNull(inx))
			return null;
		return Convert.ToString(reader.GetValue(inx), CultureInfo.InvariantCulture);
	}

	IDbCommand CreateCommand(string query)
	{
		// Some callers read or write without opening first (e.g. removing favourite words), so the
		// database opened last, or the app's own one, is opened again for them.
		if (dbcon == null)
		{
			OpenDB(szLastName ?? AppController.dbName);
		}

		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		return dbcmd;
	}

	bool HasTables()
	{
		using (IDbCommand dbcmd = CreateCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'"))
		{
			return Convert.ToInt64(dbcmd.ExecuteScalar(), CultureInfo.InvariantCulture) > 0;
		}
	}

	void RunScript(string name)
	{
		string resource = Path.GetFileNameWithoutExtension(name) + cszScriptExtension;
		string script = null;

		using (Stream stream = typeof(dbAccess).Assembly.GetManifestResourceStream(resource))
		{
			if (stream != null)
			{
				using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
				{
					script = reader.ReadToEnd();
				}
			}
		}

		if (script == null)
		{
			Debug.LogWarning("dbAccess.OpenDB - No script " + resource + "; the database stays empty.");
			return;
		}

		using (IDbTransaction transaction = dbcon.BeginTransaction())
		using (IDbCommand dbcmd = CreateCommand(script))
		{
			dbcmd.Transaction = transaction;
			dbcmd.ExecuteNonQuery();
			transaction.Commit();
		}
	}
}
