// SQL Server 替身（非SQL Server本身）：ADO.NET提供者工厂，以invariant名称SqlServer注册，
// 所有命令交给本机PostgreSQL（Npgsql）执行。
using System.Data.Common;

namespace SqlServer
{
	/// <summary>
	/// CreateCommand and CreateParameter are not overridden and so return null, unlike
	/// SqlClientFactory.
	/// </summary>
	public sealed class SqlServerFactory : DbProviderFactory
	{
		public static readonly SqlServerFactory Instance = new SqlServerFactory();

		public override DbConnection CreateConnection()
		{
			return new SqlServerConnection();
		}

		public override DbDataAdapter CreateDataAdapter()
		{
			return new SqlServerDataAdapter();
		}

		public override DbCommandBuilder CreateCommandBuilder()
		{
			return new SqlServerCommandBuilder();
		}
	}

	/// <summary>
	/// 数据适配器，命令由调用者给出
	/// </summary>
	public sealed class SqlServerDataAdapter : DbDataAdapter
	{
	}
}
