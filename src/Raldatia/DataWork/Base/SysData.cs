/*
 * Forwards queries and commands to a new CDBBase built for each call from the _FuWuQiBiaoShi
 * identifier. That identifier defaults to "Fw_Systems" and can be changed through FuWuQiBiaoShi
 * before later calls. Only the three-argument GetOnlyFieldValue catches exceptions, returning the
 * message text; every other method lets them reach the caller.
 */
using System;
using System.Data;
using PRITATO.Base.DB;
using PRITATO.DataAccess;
using PRITATO.Base.Config;


namespace Raldatia.DataWork.Base
{
    /// <summary>
    /// SysData 的摘要说明
    /// </summary>
    public class SysData
    {
        /// <summary>
        /// 数据库查询进程设置属性
        /// </summary>
        public string InnerSQL
        {
            set { _InnerSQL = value; }
            get { return _InnerSQL; }
        }
        public string FuWuQiBiaoShi
        {
            set { _FuWuQiBiaoShi = value; }
            get { return _FuWuQiBiaoShi; }
        }
        private string _FuWuQiBiaoShi = "Fw_Systems";
        private string _InnerSQL = "";
        public SysData()
        { 
        }

        /// <summary>
        /// 得到第一行某个属性的值
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="FiledName"></param>
        /// <returns></returns>        
        public string GetOnlyFieldValue(string strSql, string FiledName, ref string FiledValue)
        {
            // Returns whatever CDBBase returns, or the exception message when construction or the
            // query throws; the value found comes back through FiledValue.
            string ls_return = "";
            try
            {
                CDBBase db = new CDBBase(_FuWuQiBiaoShi);

                ls_return = db.GetOnlyFieldValue(strSql, FiledName, ref FiledValue);

                return ls_return;
            }
            catch (Exception e)
            {
                ls_return = e.Message;
                return ls_return;
            }
        }

        public string GetOnlyFieldValue(string strSql, ref string FiledValue)
        {
            string ls_return = "";
            // Unlike the overload above, exceptions from construction or the query propagate to
            // the caller.
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            ls_return = db.GetOnlyFieldValue(strSql, ref FiledValue);
            db = null;
            return ls_return;
        }

        public DataSet OpenData(string asSQL)
        {
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            DataSet ds = db.OpenData(asSQL);
            db = null;
            return ds;
        }

        public DataSet OpenData(string asSQL, DataSet ds, string asTablName)
        {
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            // Passes the caller's DataSet and table name through to CDBBase and returns whatever
            // DataSet it gives back.
            DataSet dRet = db.OpenData(asSQL, ds, asTablName);
            db = null;
            return dRet;
        }

        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="asSQL"></param>
        /// <returns></returns>
        public int ExecuteSql(string asSQL)
        {
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            int RetValue = db.ExecuteSql(asSQL, false);
            db = null;
            return RetValue;
        }
        /// <summary>
        /// 执行sql
        /// </summary>
        /// <param name="asSQL"></param>
        /// <returns></returns>
        public int ExecuteSql(string asSQL, PRITATO.DataAccess.QueryParameterCollection parms)
        {
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            int RetValue = db.ExecuteSql(asSQL, parms,false);
            db = null;
            return RetValue;
        }

        //执行查询,返回IdataReader类型的查询结果
        public virtual IDataReader ExecuteReader(string asSQL)
        {
            // Hands back the reader from a CDBBase created just for this call; this method keeps
            // no reference to either of them.
            CDBBase db = new CDBBase(_FuWuQiBiaoShi);
            return db.ExecuteReader(asSQL);
        }
    }
}
