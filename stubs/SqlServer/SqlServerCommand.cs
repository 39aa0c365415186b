// SQL Server 替身（非SQL Server本身）：命令，包装NpgsqlCommand。SQL原样交给PostgreSQL，
// 只有表提示 with(TABLOCKX) 被去掉，改为在当前事务中 LOCK TABLE … IN EXCLUSIVE MODE。
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
	public sealed class SqlServerCommand : DbCommand
	{
		private static readonly Regex TabLockX = new Regex(@"([\w.]+)\s+with\s*\(\s*tablockx\s*\)", RegexOptions.IgnoreCase);
		private readonly NpgsqlCommand inner = new NpgsqlCommand();
		private SqlServerConnection connection;
		private string lockTable;

		public override string CommandText
		{
			get { return inner.CommandText; }
			set
			{
				Match m = TabLockX.Match(value ?? "");
				lockTable = m.Success ? m.Groups[1].Value : null;
				inner.CommandText = m.Success ? TabLockX.Replace(value, "$1") : value;
			}
		}

		public override int CommandTimeout
		{
			get { return inner.CommandTimeout; }
			set { inner.CommandTimeout = value; }
		}

		public override CommandType CommandType
		{
			get { return inner.CommandType; }
			set { inner.CommandType = value; }
		}

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource
		{
			get { return inner.UpdatedRowSource; }
			set { inner.UpdatedRowSource = value; }
		}

		protected override DbConnection DbConnection
		{
			get { return connection; }
			set
			{
				connection = (SqlServerConnection)value;
				inner.Connection = connection == null ? null : connection.Inner;
			}
		}

		protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

		protected override DbTransaction DbTransaction
		{
			get { return inner.Transaction; }
			set { inner.Transaction = (NpgsqlTransaction)value; }
		}

		public override void Cancel()
		{
			inner.Cancel();
		}

		public override void Prepare()
		{
			inner.Prepare();
		}

		protected override DbParameter CreateDbParameter()
		{
			return inner.CreateParameter();
		}

		// 排他锁保持到事务结束，与TABLOCKX相同
		private void Lock()
		{
			// With no transaction the hint is dropped and no lock is taken, whereas SQL Server
			// applies TABLOCKX to the statement even outside an explicit transaction.
			if (lockTable == null || inner.Transaction == null) return;
			using (NpgsqlCommand cmd = new NpgsqlCommand("LOCK TABLE " + lockTable + " IN EXCLUSIVE MODE", inner.Connection, inner.Transaction))
			{
				cmd.ExecuteNonQuery();
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			Lock();
			return inner.ExecuteReader(behavior);
		}

		public override int ExecuteNonQuery()
		{
			Lock();
			return inner.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			Lock();
			return inner.ExecuteScalar();
		}
	}
}
