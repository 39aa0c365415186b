/*
 * Wraps database access for one server identifier. The constructor resolves the default provider
 * and that identifier's connection string into a long-lived IDataAccess. Almost every query method
 * instead builds its own short-lived IDataAccess from the same two settings, opens it, runs one
 * statement and closes it in finally. The instance methods record the statement in InnerSQL and,
 * when they swallow an exception, put the error message in front of it, so a caller checks
 * InnerSQL to tell a failure from a real null, -1 or 1 result. The max helpers turn MAX over a
 * column into a next value by adding a step, and static helpers at the end take the server
 * identifier per call and rethrow errors.
 */
using System;
using System.Data;
using System.Collections;
using PRITATO.DataAccess;
using PRITATO.DataAccess.util;

namespace PRITATO.Base.DB
{
	/// <summary>
	/// An instance is bound to one server identifier at construction. GetMaxHangBiaoShi(tableName,
	/// serverId) is the only member that rebinds it, and every later per-call connection follows
	/// the new identifier.
	/// </summary>
	public class CDBBase
	{
		/// <summary>
		/// Long-lived data access object created by the constructor. It is used only by the isTrans
		/// branches of ExecuteSql, is returned by DataAccessManage, and is set to null by Clear.
		/// </summary>
		private IDataAccess objDA = null;
        /// <summary>
        /// Server identifier passed to DataAccessUtil.GetDataAccessConnectString whenever a
        /// connection string is built. It is also handed unchanged to LiuShuiHaoManager for
        /// HangBiaoShi values.
        /// </summary>
        private string _strFuWuQiBiaoShi = "";
        private int iServerInitId = 1;
        public int ServerInitId
        {
            get
            {
                return iServerInitId;
            }
            set{
                iServerInitId = value;
            }
        }
        /// <summary>
        /// Static, so one value is shared by every instance in the process. Setting Step on any
        /// instance changes the default step used by the short overloads of GetMaxHangBiaoShi,
        /// GetMaxCiXu and GetMaxValue everywhere.
        /// </summary>
        public static int iStep = 4;                        //默认行表示和次序步长
        public int Step
        {
            get
            {
                return iStep;
            }
            set{
                // Writes the static field rather than per-instance state, so other instances see
                // the new step at once.
                iStep = value;
            }
        }
		/// <summary>
		/// Holds the last statement run by an instance query method. After a swallowed exception it
		/// becomes "message:statement", which is the only trace of the failure for methods that
		/// return null, -1 or 1.
		/// </summary>
		private string _InnerSQL="";
		public string InnerSQL
		{
			get{return _InnerSQL;}
			set{_InnerSQL = value;}
		}
        /// <summary>
        /// Returns the constructor-built object that the isTrans branches of ExecuteSql run on. It
        /// is null once Clear has run.
        /// </summary>
        public IDataAccess DataAccessManage
        {
            get
            {
                return objDA ;
            }
        }

		/// <summary>
		/// 创建此对象时需要传入数据库服务器标识参数
		/// </summary>
		/// <param name="asFuWuQiBiaoShi"></param>
		public CDBBase(string asFuWuQiBiaoShi)
		{
            
            // Stored before the connection string is built, so the long-lived object and all later
            // per-call connections use the same identifier.
            _strFuWuQiBiaoShi = asFuWuQiBiaoShi;

            DatabaseProperty objDatabaseProperty = null;
            // The provider name comes from DataAccessUtil.DefaultProvider as a string and is
            // turned into the DataProvider enum. The enum's name, with the server identifier, then
            // selects the connection string. objDA is only created here, not opened.
            objDatabaseProperty = new DatabaseProperty();

            // 读取数据提供者
            objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
            //根据数据提供者和服务器标识读取连接字符串
            objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),_strFuWuQiBiaoShi);

            //根据连接信息创建数据访问对象
            objDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
		}

		#region "求字段最大值"
        /// <summary>
        /// 获取表某字段的最大值，步调为参数的指定步调
        /// </summary>
        /// <param name="asTableName">表名</param>
        /// <param name="asFieldName">字段名</param>
        /// <param name="intStep">步调参数</param>
        /// <returns>最大值</returns>
        public long GetMaxHangBiaoShi(string asTableName, string asFieldName, int intStep)
        {
            // Delegates entirely to LiuShuiHaoManager with the current server identifier. Unlike
            // GetMaxCiXu and GetMaxValue, no SQL is built here and InnerSQL is left unchanged.
            return LiuShuiHaoManager.GetNewHangBiaoShi(_strFuWuQiBiaoShi, asTableName, asFieldName, intStep);
        }
        /// <summary>
        /// 获取行表示字段的最大值
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>最大值</returns>
        public long GetMaxHangBiaoShi(string tableName)
        {
            long lngMax = 0;
            // Uses the fixed column name HangBiaoShi and the shared static iStep.
            lngMax = GetMaxHangBiaoShi(tableName, "HangBiaoShi", iStep);

            return lngMax;
        }
        /// <summary>
        /// 获取行表示字段的最大值
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>最大值</returns>
        public long GetMaxHangBiaoShi(string tableName, string serverId)
        {
            // Overwrites the instance's server identifier, so this call and every later call on
            // the instance (OpenData, ExecuteSql, the max helpers) target serverId. The previous
            // identifier is not restored.
            _strFuWuQiBiaoShi = serverId;
            long lngMax = 0;
            lngMax = GetMaxHangBiaoShi(tableName, "HangBiaoShi", iStep);

            return lngMax;
        }
        /// <summary>
        /// 获取次序字段的最大值
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="intStep">按指定步调</param>
        /// <returns>最大值</returns>
        public long GetMaxCiXu(string tableName, int intStep)
        {
            long lngMax = 0;
            DataSet ds = null;
            // The statement is stored in InnerSQL before it runs, so the catch below can put the
            // error message in front of it.
            _InnerSQL = "select max(CiXu) As CiXu from " + tableName;

            // A fresh connection is built per call instead of using objDA, so this query never
            // runs on the object that the transactional ExecuteSql calls use.
            IDataAccess objSecondaryDA = null;
            try
            {
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                ds = objSecondaryDA.ExecuteDataset(_InnerSQL);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so ds stays null and the result below falls back to
                // 1. The prefixed InnerSQL is the only sign that the query failed.
                _InnerSQL = ex.Message + ":" + _InnerSQL;
            }
            finally
            {
                // Closed in finally on both success and failure. The DataSet is already filled, so
                // the code after the block reads it without a connection.
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }

            // Result rule: a non-null MAX gives max + intStep, so MAX(CiXu) = 12 with intStep 4
            // gives 16. A NULL MAX (an empty table), no rows, or a failed query all give 1.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["CiXu"] != System.DBNull.Value)
                    {
                        // This conversion runs outside the try, so a CiXu value that
                        // Convert.ToInt64 cannot handle throws to the caller instead of falling
                        // back to 1.
                        lngMax = Convert.ToInt64(ds.Tables[0].Rows[0]["CiXu"]);
                        lngMax = lngMax + intStep;
                    }
                    else
                    {
                        lngMax = 1;
                    }
                }
                else
                {
                    lngMax = 1;
                }
            }
            else
            {
                lngMax = 1;
            }


            return lngMax;
        }
        /// <summary>
        /// 获取次序字段的最大值
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>最大值</returns>
        public long GetMaxCiXu(string tableName)
        {
            long lngMax = 0;
            // Uses the shared static iStep, which is 4 unless Step has been set on some instance.
            lngMax = GetMaxCiXu(tableName, iStep);

            return lngMax;
        }
        /// <summary>
        /// 返回唯一字段中的值与原值相同的字段值(_InnerSQL应是select 唯一字段 from tablename where 唯一字段 = '唯一字段值')
        /// </summary>
        /// <param name="iStrSQL">sql语句是select 唯一字段 from tablename where 唯一字段 = '唯一字段值'</param>
        /// <param name="FiledValue">返回唯一字段值</param>
        /// <returns>返回唯一字段中的值与原值相同的字段值，如果 没有则返回空值</returns>
        public string GetOnlyFieldValue(string _InnerSQL, string FiledName, ref string FiledValue)
        {
            // Returns "" on success, whether a value was found or not, and the exception message
            // on failure. The looked-up value comes back only through FiledValue, which is reset
            // to "" first, so a miss or a NULL column leaves it empty.
            string rtnvalue = "";
            FiledValue = "";
            DataSet ds = null;

            IDataAccess objSecondaryDA = null;
            try
            {
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                ds = objSecondaryDA.ExecuteDataset(_InnerSQL);
                objSecondaryDA.Close();
                // Only the first row is read. FiledName must be a column of the result; otherwise
                // the indexer throws, and the message is returned.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0][FiledName] != System.DBNull.Value)
                    {
                        // The column value is turned into text with ToString, so numbers and dates
                        // come back in their default string form.
                        FiledValue = ds.Tables[0].Rows[0][FiledName].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                _InnerSQL = ex.Message + ":" + _InnerSQL;
                rtnvalue = ex.Message;

            }
            finally
            {
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }


            return rtnvalue;
        }
        /// <summary>
        /// 返回唯一字段中的值与原值相同的字段值(_InnerSQL应是select 唯一字段 from tablename where 唯一字段 = '唯一字段值')
        /// </summary>
        /// <param name="iStrSQL">sql语句是select 唯一字段 from tablename where 唯一字段 = '唯一字段值'</param>
        /// <param name="FiledValue">返回唯一字段值</param>
        /// <returns>返回唯一字段中的值与原值相同的字段值，如果 没有则返回空值</returns>
        public string GetOnlyFieldValue(string _InnerSQL, ref string FiledValue)
        {
            // Uses ExecuteScalar, so only the first column of the first row matters and no column
            // name is needed.
            string rtnvalue = "";

            IDataAccess objSecondaryDA = null;
            try
            {
                FiledValue = "";
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                
                Object _FiledValue = objSecondaryDA.ExecuteScalar(_InnerSQL);
                // A null scalar leaves FiledValue as "" and returns "". A DBNull.Value is not
                // null, so it goes to ToString and also yields "".
                if (_FiledValue == null)
                {
                    rtnvalue = "";
                }
                else
                {
                    FiledValue = _FiledValue.ToString(); 
                }
            }
            catch (Exception ex)
            {
                _InnerSQL = ex.Message + ":" + _InnerSQL;
                rtnvalue = ex.Message;
            }
            finally
            {
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }
            return rtnvalue;

        }
		#endregion

		#region "清理"
        /// <summary>
        /// Closes objDA only if it is still open, then drops it. If Close throws, objDA is still
        /// set to null and the error message is returned instead of "". After Clear the isTrans
        /// branches of ExecuteSql have no object to run on, so call Clear only once that work is
        /// finished.
        /// </summary>
        public string Clear()
		{
			string rtnStr = "";
			try
			{
                if (objDA != null && !objDA.IsClosed)
				    objDA.Close();
                objDA =null;
                rtnStr = "";
			}
			catch (Exception ex)
			{
                objDA =null;
				rtnStr = ex.Message;
			}

			return rtnStr;
		}
		
		#endregion
		#region "数据检查"
        /// <summary>
        /// True only for null or ""; whitespace such as " " counts as a value.
        /// </summary>
        public static bool isNull(string strValue)
        {
            if (strValue == "" || strValue == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// 判断是不是日期类型
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool isDate(string strValue)
        {
            // Uses Convert.ToDateTime with the current culture. A null string converts to
            // DateTime.MinValue rather than throwing, so isDate(null) returns true.
            try
            {
                DateTime testDate = Convert.ToDateTime(strValue);
                return true;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// 日期转化成字符串，默认格式为"yyyy-MM-dd HH:mm:ss"
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string dtToString(object obj)
		{
			// Passes "" so the overload below picks its default pattern.
			return dtToString(obj,"");
		}
		/// <summary>
		/// 日期转化成字符串
		/// </summary>
		/// <param name="obj">Object</param>
		/// <param name="asFormat">格式，如果是""为"yyyy-MM-dd HH:mm:ss"</param>
		public static string dtToString(object obj,string asFormat)
		{
			
			try
			{
				// Any conversion failure, such as obj being DBNull.Value or an unparsable string,
				// returns "" instead of throwing. A null obj converts to DateTime.MinValue and so
				// formats as 0001-01-01 00:00:00.
				if(asFormat != "")
				{
					return  Convert.ToDateTime(obj).ToString(asFormat);
				}
				else
				{
					return  Convert.ToDateTime(obj).ToString("yyyy-MM-dd HH:mm:ss");
				}
			}
			catch
			{
				return "";
			}
		}	

		/// <summary>
		/// 是否整型
		/// </summary>
		/// <param name="strValue"></param>
		/// <returns></returns>
		public static bool isInt(string strValue)
		{
			// Convert.ToInt32 throws OverflowException outside the Int32 range, so "3000000000"
			// gives false here while isLong accepts it. A null string converts to 0 and gives
			// true.
			try
			{
				int testInt = Convert.ToInt32(strValue);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 是否长整型
		/// </summary>
		/// <param name="strValue"></param>
		/// <returns></returns>
		public static bool isLong(string strValue)
		{
			// Accepts the whole Int64 range. A decimal text such as "1.5" fails to parse and gives
			// false; a null string converts to 0 and gives true.
			try
			{
				long testLong = Convert.ToInt64(strValue);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 是否单精度小数
		/// </summary>
		/// <param name="strValue"></param>
		/// <returns></returns>
		public static bool isSng(string strValue)
		{
			// Parses through Convert.ToSingle with the current culture, so the decimal separator
			// depends on the server settings. A null string converts to 0 and returns true.
			try
			{
				float testSng = Convert.ToSingle(strValue);
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	

		#region SQL语句执行

		#region 一般操作

		#region GetMaxID系列
        /// <summary>
        /// 将表中字段从可设置字段表中取最大值，并递增
        /// </summary>
        /// <param name="tableName">可设置的表名</param>
        /// <param name="fieldName">字段名</param>
        /// <param name="intStep">递增步骤</param>
        /// <returns></returns>
        public long GetMaxValue(string tableName, string fieldName, int intStep)
        {
            // Same computation as GetMaxCiXu for any column: max + intStep, or 1 when the column
            // is all NULL, the table is empty or the query fails. For example, MAX(fieldName) = 7
            // with intStep 1 gives 8.
            long lngMax = 0;
            DataSet ds = null;
            // The column is aliased maxvalue, so the row lookup below does not depend on
            // fieldName.
            _InnerSQL = "select max(" + fieldName + ") As maxvalue from " + tableName;

            IDataAccess objSecondaryDA = null;
            try
            {
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                ds = objSecondaryDA.ExecuteDataset(_InnerSQL);

            }
            catch (Exception ex)
            {
                // The exception is swallowed, so ds stays null and the result becomes 1. The error
                // survives only in InnerSQL.
                _InnerSQL = ex.Message + ":" + _InnerSQL;
            }
            finally
            {
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }

            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["maxvalue"] != System.DBNull.Value)
                    {
                        // This conversion runs outside the try, so a value Convert.ToInt64 cannot
                        // handle throws to the caller.
                        lngMax = Convert.ToInt64(ds.Tables[0].Rows[0]["maxvalue"]);
                        lngMax = lngMax + intStep;
                    }
                    else
                    {
                        lngMax =  1;
                    }
                }
                else
                {
                    lngMax = 1;
                }
            }
            else
            {
                lngMax = 1;
            }

            return lngMax;

        }
		/// <summary>
		/// 将表中字段从可设置字段表中取最大值，并递增
		/// </summary>
		/// <param name="tableName">可设置的表名</param>
		/// <param name="fieldName">字段名</param>
		/// <returns></returns>
		public long GetMaxValue(string tableName, string fieldName)
		{
			long lngMax = 0;

			// Falls back to the shared static step.
			lngMax = GetMaxValue(tableName,fieldName,iStep);

			return lngMax;
		}

        #endregion
        /// <summary>
        /// 执行SQL语句返回数据集
        /// </summary>
        /// <param name="asSQL"></param>
        /// <returns></returns>
        public DataSet OpenData(string asSQL)
        {
            // Returns the filled DataSet, or null when opening or running the statement fails. In
            // that case InnerSQL holds the error message in front of the statement.
            IDataAccess objSecondaryDA = null;
            _InnerSQL = asSQL;
            DataSet ds = null;
            try
            {
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                ds = objSecondaryDA.ExecuteDataset(_InnerSQL);
            }
            catch (Exception ex)
            {
                ds = null;
                _InnerSQL = ex.Message + ":" + _InnerSQL;
            }
            finally
            {
                // The connection is closed before return, so callers always get a disconnected
                // DataSet.
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }
            return ds;
        }
        /// <summary>
        /// 执行SQL语句返回数据集，注：可通过本方法来实现分页存储过程
        /// </summary>
        /// <param name="asSQL">SQL语句</param>
        /// <param name="ds">数据容器</param>
        /// <param name="asTablName">表名称</param>
        /// <returns>数据集</returns>
        public DataSet OpenData(string asSQL, DataSet ds, string asTablName)
        {

            // Fills the given ds under asTablName and returns what ExecuteDataset returns. On
            // failure the ds argument is returned as it came in, so a non-null result does not
            // prove that the query ran.
            IDataAccess objSecondaryDA = null;
            try
            {
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                ds = objSecondaryDA.ExecuteDataset(asSQL, ds, asTablName);
            }
            catch (Exception ex)
            {
                _InnerSQL = ex.Message + ":" + _InnerSQL;
            }
            finally
            {
                if (objSecondaryDA != null)
                    objSecondaryDA.Close();
                objSecondaryDA = null;
            }
            return ds;

        }

		/// <summary>
		/// 执行SQL语句
		/// </summary>
		/// <param name="asSQL">要执行的语句</param>
		/// <param name="isTrans">是否是事务型,是使用全局对象objDA</param>
		/// <returns>
		/// 1为成功，其它为失败
		/// </returns>
		public int ExecuteSql(string asSQL, bool isTrans)
		{
            // Stays -1 when the non-transactional path fails; otherwise it holds whatever
            // ExecuteNonQuery returns.
            int rtnCode = -1;
			_InnerSQL = asSQL;
            // The isTrans path runs on the shared objDA, which this method neither opens nor
            // closes, and it catches nothing, so exceptions reach the caller. The other path uses
            // a private connection, swallows errors into InnerSQL and returns -1.
            if (isTrans)
            {
                rtnCode = objDA.ExecuteNonQuery(_InnerSQL);
            }
            else
            {
                IDataAccess objSecondaryDA = null;
                try
                {
                    DatabaseProperty objDatabaseProperty = null;
                    objDatabaseProperty = new DatabaseProperty();
                    objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                    objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                    objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                    objSecondaryDA.Open();
                    rtnCode = objSecondaryDA.ExecuteNonQuery(_InnerSQL); 
                }
                catch (Exception ex)
                {
                    _InnerSQL = ex.Message + ":" + _InnerSQL;
                }
                finally
                {
                    if (objSecondaryDA != null)
                        objSecondaryDA.Close();
                    objSecondaryDA = null;
                }
            }
			return rtnCode;
		}


        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="asSQL">要执行的语句</param>
        /// <param name="parms">参数</param>
        /// <param name="isTrans">是否是事务型,是使用全局对象objDA</param>
        /// <returns>
        /// 1为成功，其它为失败
        /// </returns>
        public int ExecuteSql(string asSQL, QueryParameterCollection parms, bool isTrans)
        {
            // Same two paths as the overload above, with parms passed to ExecuteNonQuery on both.
            int rtnCode = -1;
            _InnerSQL = asSQL;
            if (isTrans)
            {
                rtnCode = objDA.ExecuteNonQuery(_InnerSQL, parms);
            }
            else
            {
                IDataAccess objSecondaryDA = null;
                try
                {
                    DatabaseProperty objDatabaseProperty = null;
                    objDatabaseProperty = new DatabaseProperty();
                    objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                    objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                    objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                    objSecondaryDA.Open();
                    rtnCode = objSecondaryDA.ExecuteNonQuery(_InnerSQL, parms);
                }
                catch (Exception ex)
                {
                    _InnerSQL = ex.Message + ":" + _InnerSQL;
                }
                finally
                {
                    if (objSecondaryDA != null)
                        objSecondaryDA.Close();
                    objSecondaryDA = null;
                }
            }
            return rtnCode;
        }
		#endregion

		#region DataReader 只读方式
		/// <summary>
        /// 得到DataReader,必须在程序中自行关闭连接
		/// </summary>
		/// <param name="asSQL"></param>
		/// <returns></returns>
		public virtual IDataReader ExecuteReader(string asSQL)
		{
            IDataAccess objSecondaryDA = null;
            _InnerSQL = asSQL;

			IDataReader aReader = null;			

			// There is no finally here. On success the connection stays open behind the returned
			// reader, and this method keeps no reference to it. On failure the connection is
			// closed, null is returned and the error is put in front of InnerSQL.
			try
			{
                DatabaseProperty objDatabaseProperty = null;
                objDatabaseProperty = new DatabaseProperty();
                objDatabaseProperty.DataProvider = (DataProvider)DataHelper.StringValueToEnum(typeof(DataProvider), DataAccessUtil.DefaultProvider);
                objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), _strFuWuQiBiaoShi);

                objSecondaryDA = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                objSecondaryDA.Open();
                aReader = objSecondaryDA.ExecuteReader(asSQL);
           
			}
			catch (Exception ex)
			{
				_InnerSQL = ex.Message + ":" + _InnerSQL;
				if (objSecondaryDA != null)
					objSecondaryDA.Close();
			}

			return aReader;
		}
		#endregion

		#endregion

		#region 废除
		/// <summary>
		/// 获得查询的数据
		/// </summary>
		/// <param name="sqlCommandText">查询SQL语句</param>
		/// <param name="tableName">表名名称</param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("ExcuteDataSet已废弃，请改用OpenData方法")]
        public static DataSet ExecuteDataSet(string sqlCommandText, string tableName, string serverId)
        {

            // Static, so it builds a one-off connection from serverId alone. Unlike the instance
            // methods, it rethrows any failure as a new Exception carrying only the original
            // message, so the original exception type is not kept.
            IDataAccess da = null;
            DataSet ds = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                ds = da.ExecuteDataset(sqlCommandText);
                // Renames the first result table to tableName, so callers can reach it by name.
                ds.Tables[0].TableName = tableName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return ds;
        }

		/// <summary>
		/// 获得查询的数据
		/// </summary>
		/// <param name="sqlCommandText">查询SQL语句</param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("ExcuteDataSet已废弃，请改用OpenData方法")]
        public static System.Data.DataSet ExecuteDataSet(string sqlCommandText, string serverId)
        {

            // Same flow as above without renaming, so the first table keeps whatever name
            // ExecuteDataset gave it.
            IDataAccess da = null;
            DataSet ds = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                ds = da.ExecuteDataset(sqlCommandText);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return ds;
        }
		/// <summary>
		/// 获得查询的数据
		/// </summary>
		/// <param name="sqlCommandText">查询SQL语句</param>
        /// <param name="serverId">服务器标识符</param>
        /// <param name="qc">参数集合</param>
        /// <returns></returns>
        [Obsolete("ExcuteDataSet已废弃，请改用OpenData方法")]
        public static System.Data.DataSet ExecuteDataSet(string sqlCommandText, string serverId, QueryParameterCollection qc)
        {

            // Variant that passes qc to ExecuteDataset together with the statement.
            IDataAccess da = null;
            DataSet ds = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                ds = da.ExecuteDataset(sqlCommandText, qc);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return ds;
        }
		#endregion

		#region 废除
		 /// <summary>
		/// 修改数据库
		/// </summary>
		/// <param name="sqlCommandText">修改SQL语句</param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
		public static bool ExecuteNonQuery(string sqlCommandText, string serverId)
        {
            // Returns true only when ExecuteNonQuery completes. Every failure is rethrown, so
            // false is never returned.
            bool isSuccess = false;

            IDataAccess da = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                da.ExecuteNonQuery(sqlCommandText);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return isSuccess;
        }
		/// <summary>
		/// 修改数据库
		/// </summary>
		/// <param name="ds">修改后数据</param>
        /// <param name="dsTable">对应DS表</param>
        /// <param name="tableName">数据表名称</param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("UpdateDataSet已废弃，请改用CDBBase类中的Update方法")]
        public static System.Data.DataSet UpdateDataSet(DataSet ds, string dsTable, string tableName, string serverId)
        {
            // Passes ds, the DataSet table name dsTable and the database table name tableName to
            // da.UpdateDataSet and returns its result. Errors are rethrown with the message only.
            DataSet updateDS = null;
            IDataAccess da = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString = DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(), serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                updateDS = da.UpdateDataSet(ds, dsTable, tableName);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return updateDS;
        }

		/// <summary>
		/// 读取表的空结构
		/// </summary>
		/// <param name="tableName"></param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("ReadBlankRow已废弃，请改用OpenData方法")]
        public static System.Data.DataSet ReadBlankRow(string tableName, string serverId)
        {
            // The WHERE 0 <> 0 condition is never true, so the query returns the table's columns
            // with no rows.
            string str = "SELECT * FROM " + tableName + " WHERE  0 <> 0";
            return ReadBlankRow(str, tableName, serverId);
        }

		/// <summary>
		/// 读取表的空结构
		/// </summary>
		/// <param name="selectCommandText"></param>
		/// <param name="tableName"></param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("ReadBlankRow已废弃，请改用OpenData方法")]
        public static System.Data.DataSet ReadBlankRow(string selectCommandText, string tableName, string serverId)
        {

            // Runs any statement and renames its first table to tableName. An empty result depends
            // only on the statement the caller passes.
            IDataAccess da = null;
            DataSet ds = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                ds = da.ExecuteDataset(selectCommandText);
                ds.Tables[0].TableName = tableName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return ds;
        }
		/// <summary>
		/// 执行一系列事务
		/// </summary>
		/// <param name="listCommand">要执行的事务</param>
		/// <param name="paramList">SQL语句所需参数</param>
        /// <param name="serverId">服务器标识符</param>
        /// <returns></returns>
        [Obsolete("ExecuteCommandList已废弃，请改用ExecuteSql方法")]
        public static bool ExecuteCommandList(ArrayList listCommand, ArrayList paramList, string serverId)
        {
            // Runs every command on one connection inside one transaction. listCommand[i] is
            // paired with paramList[i], which must be a QueryParameterCollection, so paramList
            // needs at least as many entries as listCommand. An empty listCommand just begins and
            // commits.
            bool isSuccess = false;
            IDataAccess da = null;
            DatabaseProperty objDatabaseProperty = null;

            objDatabaseProperty = new DatabaseProperty();

            // ConnectionString
            objDatabaseProperty.ConnectionString =DataAccessUtil.GetDataAccessConnectString(objDatabaseProperty.DataProvider.ToString(),serverId);

            try
            {
                da = DataAccessFactory.CreateDataAccess(objDatabaseProperty);
                da.Open();
                da.BeginTransaction();
                for (int i = 0; i < listCommand.Count; i++)
                {
                    da.ExecuteNonQuery(listCommand[i].ToString(), (QueryParameterCollection)paramList[i]);
                }
                // If CommitTransaction throws, the catch rolls back and rethrows, so true is
                // returned only after a successful commit.
                isSuccess = true;
                da.CommitTransaction();
            }
            catch (Exception ex)
            {
                if (da != null)
                    da.RollBackTransaction();
                throw new Exception(ex.Message);

            }
            finally
            {
                if (da != null)
                    da.Close();
            }
            return isSuccess;
        }
		#endregion
	}
}
