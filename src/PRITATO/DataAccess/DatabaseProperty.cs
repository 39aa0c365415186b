/*
 * Carries the provider and connection string that DataAccessFactory.CreateDataAccess consumes;
 * unset values stay SqlServer and an empty string.
 */
using System;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// 数据库连接信息
	/// </summary>
	public class DatabaseProperty
	{
		private DataProvider _DataProvider = DataProvider.SqlServer;
		private string _ConnectionString = "";

		public DataProvider DataProvider
		{
			get{return _DataProvider;}
			set{_DataProvider = value;}
		}

		public string ConnectionString
		{
			get{return _ConnectionString;}
			set{_ConnectionString = value;}
		}
	}
}
