/*
 * Declares what DataAccessFactory hands out, which is a single connection with Open and Close, and
 * Begin, Commit and RollBack calls that bracket the commands meant to share one transaction. SQL
 * runs through overloads returning a DataSet, an affected-row count, a scalar or a reader, and
 * UpdateDataSet writes a table's pending changes back.
 */
using System;
using System.Data;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// 数据访问接口：一个对象一个连接，事务打开时所有命令都在事务中执行
	/// </summary>
	public interface IDataAccess
	{
		bool IsClosed { get; }
		void Open();
		/// <summary>
		/// 关闭连接，已关闭时不做任何事
		/// </summary>
		void Close();
		void BeginTransaction();
		void CommitTransaction();
		void RollBackTransaction();
		DataSet ExecuteDataset(string sql);
		DataSet ExecuteDataset(string sql, QueryParameterCollection parms);
		/// <summary>
		/// 填充ds中名为tableName的表，ds为null时新建
		/// </summary>
		DataSet ExecuteDataset(string sql, DataSet ds, string tableName);
		int ExecuteNonQuery(string sql);
		/// <summary>
		/// 返回影响行数，parms为null时不带参数
		/// </summary>
		int ExecuteNonQuery(string sql, QueryParameterCollection parms);
		object ExecuteScalar(string sql);
		/// <summary>
		/// 关闭DataReader时同时关闭连接
		/// </summary>
		IDataReader ExecuteReader(string sql);
		/// <summary>
		/// 将ds中dsTable表的新增、修改、删除行保存到数据库表tableName
		/// </summary>
		DataSet UpdateDataSet(DataSet ds, string dsTable, string tableName);
	}
}
