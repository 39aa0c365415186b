/*
 * Wraps one ADO.NET connection and at most one current transaction behind IDataAccess, and takes
 * connections, adapters and command builders from the provider factory, so the same code serves
 * whatever database the factory belongs to. Open must run before any command or BeginTransaction,
 * because those use conn directly. Every command made afterwards is given the current transaction,
 * so statements run between BeginTransaction and Commit or Rollback share it. Close drops both
 * references.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// 基于ADO.NET基类的数据访问实现，具体数据库由DbProviderFactory决定
	/// </summary>
	public class DbDataAccess : IDataAccess
	{
		private DbProviderFactory factory;
		private string connectionString;
		/// <summary>
		/// Null until Open and again after Close; IsClosed treats null and a closed state alike, so
		/// repeated Open calls never open a second connection.
		/// </summary>
		private DbConnection conn = null;
		private DbTransaction trans = null;

		public DbDataAccess(DbProviderFactory factory, string connectionString)
		{
			this.factory = factory;
			this.connectionString = connectionString;
		}

		public bool IsClosed
		{
			get{return conn == null || conn.State == ConnectionState.Closed;}
		}

		public void Open()
		{
			if (!IsClosed) return;
			conn = factory.CreateConnection();
			conn.ConnectionString = connectionString;
			conn.Open();
		}

		public void Close()
		{
			// The transaction is forgotten without an explicit rollback; closing the connection
			// ends any pending transaction on the server.
			trans = null;
			if (conn != null) conn.Close();
			conn = null;
		}

		public void BeginTransaction()
		{
			trans = conn.BeginTransaction();
		}

		public void CommitTransaction()
		{
			// BeginTransaction must have run first; unlike RollBackTransaction, this method does
			// not check for null.
			trans.Commit();
			trans = null;
		}

		public void RollBackTransaction()
		{
			if (trans != null) trans.Rollback();
			trans = null;
		}

		private DbCommand CreateCommand(string sql, QueryParameterCollection parms)
		{
			DbCommand cmd = conn.CreateCommand();
			cmd.CommandText = sql;
			// trans is null when no transaction is open, and the command then runs on its own.
			cmd.Transaction = trans;
			if (parms != null)
			{
				foreach (string name in parms.Keys)
				{
					DbParameter parm = cmd.CreateParameter();
					parm.ParameterName = name;
					// A C# null becomes DBNull.Value because a parameter whose Value is null is
					// not sent as SQL NULL.
					parm.Value = parms[name] == null ? DBNull.Value : parms[name];
					cmd.Parameters.Add(parm);
				}
			}
			return cmd;
		}

		public DataSet ExecuteDataset(string sql)
		{
			return ExecuteDataset(sql, null);
		}

		public DataSet ExecuteDataset(string sql, QueryParameterCollection parms)
		{
			// Without a table name the adapter names the result "Table", the adapter's default
			// source table name.
			return Fill(new DataSet(), DbDataAdapter.DefaultSourceTableName, sql, parms);
		}

		public DataSet ExecuteDataset(string sql, DataSet ds, string tableName)
		{
			// A DataSet passed in is filled and returned as the same instance, so it can collect
			// several named tables; null gets a new one. This overload passes no parameters.
			return Fill(ds == null ? new DataSet() : ds, tableName, sql, null);
		}

		private DataSet Fill(DataSet ds, string tableName, string sql, QueryParameterCollection parms)
		{
			DbDataAdapter adapter = factory.CreateDataAdapter();
			adapter.SelectCommand = CreateCommand(sql, parms);
			adapter.Fill(ds, tableName);
			return ds;
		}

		public int ExecuteNonQuery(string sql)
		{
			return ExecuteNonQuery(sql, null);
		}

		public int ExecuteNonQuery(string sql, QueryParameterCollection parms)
		{
			return CreateCommand(sql, parms).ExecuteNonQuery();
		}

		public object ExecuteScalar(string sql)
		{
			return CreateCommand(sql, null).ExecuteScalar();
		}

		public IDataReader ExecuteReader(string sql)
		{
			// CloseConnection means that closing the reader also closes conn, after which IsClosed
			// is true and the next Open creates a new connection.
			return CreateCommand(sql, null).ExecuteReader(CommandBehavior.CloseConnection);
		}

		public DataSet UpdateDataSet(DataSet ds, string dsTable, string tableName)
		{
			DbDataAdapter adapter = factory.CreateDataAdapter();
			// Selecting the whole target table gives the command builder the schema it needs to
			// derive the insert, update and delete statements, and update and delete also need the
			// table's primary key.
			adapter.SelectCommand = CreateCommand("select * from " + tableName, null);
			DbCommandBuilder builder = factory.CreateCommandBuilder();
			builder.DataAdapter = adapter;
			adapter.InsertCommand = builder.GetInsertCommand();
			adapter.UpdateCommand = builder.GetUpdateCommand();
			adapter.DeleteCommand = builder.GetDeleteCommand();
			// Each row of table dsTable is written according to its RowState: added rows are
			// inserted, modified rows updated and deleted rows deleted.
			adapter.Update(ds, dsTable);
			return ds;
		}
	}
}
