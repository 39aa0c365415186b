// SQL Server 替身（非SQL Server本身）：连接，包装NpgsqlConnection，连接字符串即Npgsql的连接字符串。
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServer
{
	public sealed class SqlServerConnection : DbConnection
	{
		internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

		public override string ConnectionString
		{
			get { return Inner.ConnectionString; }
			set { Inner.ConnectionString = value; }
		}

		public override string Database { get { return Inner.Database; } }
		public override string DataSource { get { return Inner.DataSource; } }
		public override string ServerVersion { get { return Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner.State; } }

		public override void ChangeDatabase(string databaseName)
		{
			Inner.ChangeDatabase(databaseName);
		}

		public override void Open()
		{
			Inner.Open();
		}

		public override void Close()
		{
			Inner.Close();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			// Returns the NpgsqlTransaction unwrapped, so its Connection is the Npgsql object, not
			// this wrapper as with SqlConnection.
			return Inner.BeginTransaction(isolationLevel);
		}

		protected override DbCommand CreateDbCommand()
		{
			return new SqlServerCommand { Connection = this };
		}
	}
}
