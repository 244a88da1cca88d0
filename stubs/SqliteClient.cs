// Stands in for Mono.Data.SqliteClient, the Mono SQLite client (namespaces Mono.Data and Mono.Data.SqliteClient); it hands on to Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.SqliteClient
{
	/// <summary>
	/// A Microsoft.Data.Sqlite connection that also takes the Mono form "URI=file:path[,version=3]".
	/// Like the Mono client, a connection opened that way keeps no pooled file handle once closed.
	/// </summary>
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		const string cszMonoPrefix = "URI=file:";

		public SqliteConnection()
		{
		}

		public SqliteConnection(string connectionString) : base(connectionString)
		{
		}

		public override string ConnectionString
		{
			get { return base.ConnectionString; }
			set { base.ConnectionString = ToConnectionString(value); }
		}

		static string ToConnectionString(string value)
		{
			if (value == null || !value.StartsWith(cszMonoPrefix, StringComparison.OrdinalIgnoreCase))
				return value;

			string path = value.Substring(cszMonoPrefix.Length);
			int options = path.IndexOf(",version=", StringComparison.OrdinalIgnoreCase);
			if (options >= 0)
				path = path.Substring(0, options);

			var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
			builder.DataSource = path;
			builder.Pooling = false;
			return builder.ToString();
		}
	}
}
