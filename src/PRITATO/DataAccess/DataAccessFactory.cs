/*
 * Builds an IDataAccess from a DatabaseProperty by resolving the provider enum's name to a
 * registered ADO.NET factory and pairing it with the connection string.
 */
using System;
using System.Data.Common;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// 数据访问对象工厂，由配置中注册的ADO.NET提供者提供连接
	/// </summary>
	public class DataAccessFactory
	{
		public static IDataAccess CreateDataAccess(DatabaseProperty property)
		{
			DbProviderFactory factory = DbProviderFactories.GetFactory(property.DataProvider.ToString());
			return new DbDataAccess(factory, property.ConnectionString);
		}
	}
}
