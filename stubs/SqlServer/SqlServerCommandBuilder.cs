// SQL Server 替身（非SQL Server本身）：命令生成器，为UpdateDataSet生成增删改语句（参数@p1…，名称以"引用）。
using System.Data;
using System.Data.Common;

namespace SqlServer
{
	public sealed class SqlServerCommandBuilder : DbCommandBuilder
	{
		public SqlServerCommandBuilder()
		{
			// Names are quoted with double quotes, where SqlCommandBuilder uses square brackets.
			QuotePrefix = "\"";
			QuoteSuffix = "\"";
		}

		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
		{
		}

		protected override string GetParameterName(int parameterOrdinal)
		{
			return "@p" + parameterOrdinal;
		}

		protected override string GetParameterName(string parameterName)
		{
			return "@" + parameterName;
		}

		protected override string GetParameterPlaceholder(int parameterOrdinal)
		{
			return "@p" + parameterOrdinal;
		}

		// 命令由调用者用GetInsertCommand等取得后交给适配器
		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
		}
	}
}
