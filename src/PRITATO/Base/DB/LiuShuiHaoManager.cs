using System;
using System.Collections;
using System.Data;
using PRITATO.DataAccess;
using PRITATO.DataAccess.util;

namespace PRITATO.Base.DB
{
	public class LiuShuiHaoManager
	{
		/// <summary>
		/// Hands out row ids from blocks reserved in G_BiaoLiuShuiHao, so the database is only hit
		/// once per blocksize ids.
		/// </summary>
		private class LiuShuiHaoBuilder
		{
			private string instanceName;
			private string tableName;
			private string commValue;
			private int validationCount=0;
			private int LiuShuiHao;
			private int blocksize;

			private string selectSql;
			private string updateSql;

			public LiuShuiHaoBuilder(string instanceName,string tableName,string strCommValue,int blocksize)
			{
				this.instanceName=instanceName;
				this.tableName=tableName;
				this.commValue=strCommValue;
				this.blocksize=blocksize;

				// TABLOCKX holds an exclusive table lock until commit, so two processes cannot
				// read the same counter value and reserve overlapping blocks.
				selectSql=string.Format("select LiuShuiHao from G_BiaoLiuShuiHao with(TABLOCKX) where BiaoMing='{0}' and ZiDuanMing='" +QuoteSql(strCommValue)+ "'",QuoteSql(tableName));
				updateSql=string.Format("update G_BiaoLiuShuiHao set LiuShuiHao=LiuShuiHao+@size where BiaoMing='{0}' and ZiDuanMing='" + QuoteSql(strCommValue) + "'",QuoteSql(tableName));
			}

			private static string QuoteSql(string value)
			{
				return value == null ? "" : value.Replace("'", "''");
			}

			public int GetNewHangBiaoShi(int count)
			{				
				// The database is only read again when the ids left in the current block cannot
				// satisfy this request; ids left over in the old block are dropped. A request larger
				// than blocksize reserves a block of its own size.
				if(validationCount<count)
				{	
					int size=Math.Max(this.blocksize,count);
					IDataAccess dataAccess=null;
					DatabaseProperty property=null;
					bool dbTranBody=false;

					try 
					{
						property = new DatabaseProperty();
						property.DataProvider = (DataProvider) DataHelper.StringValueToEnum(typeof(DataProvider),DataAccessUtil.DefaultProvider);
						property.ConnectionString = DataAccessUtil.GetDataAccessConnectString(property.DataProvider.ToString(),this.instanceName);
						dataAccess = DataAccessFactory.CreateDataAccess(property);						
						dataAccess.Open();
						dataAccess.BeginTransaction();
						dbTranBody=true;
						//计算下一个流水号
						object lsh=	dataAccess.ExecuteScalar(this.selectSql);
						if(lsh==null ||System.Convert.IsDBNull(lsh))
						{
							//查找最大的行标识
							int hangBiaoShi=1;
							lsh=dataAccess.ExecuteScalar("select max(HangBiaoShi) from G_BiaoLiuShuiHao");
							if (lsh!=null && !System.Convert.IsDBNull(lsh))
							{
								hangBiaoShi=Convert.ToInt32(lsh)+1;
							}
							// A new counter row starts at size, so the first block is 1..size.
							this.LiuShuiHao=size;
							dataAccess.ExecuteNonQuery(string.Format("insert into G_BiaoLiuShuiHao(HangBiaoShi,BiaoMing,ZiDuanMing,LiuShuiHao)values({0},'{2}','{3}',{1})",hangBiaoShi,size,QuoteSql(tableName),QuoteSql(this.commValue)));
						}
						else
						{
							// Example with blocksize 10000: a stored value of 20000 gives 30000,
							// and this block covers 20001..30000.
							this.LiuShuiHao = Convert.ToInt32(lsh)+size;
							QueryParameterCollection parms=new QueryParameterCollection();
							parms.Add("@size",size);
							dataAccess.ExecuteNonQuery(this.updateSql,parms);
						}
						dataAccess.CommitTransaction();
					}
					catch(Exception ex)
					{
						if (dbTranBody) 
						{
							dataAccess.RollBackTransaction();
						}
						throw(ex);
					}
					finally 
					{
						if (dataAccess!=null)
						{
							try 
							{
								dataAccess.Close();
							}
							catch
							{}
						}
					}
					this.validationCount=size;
				}
				// Returns the last id of the range just taken. With LiuShuiHao 30000, 10000 left
				// and count 3, it returns 20003, and ids 20001..20003 are used.
				int hang= this.LiuShuiHao-this.validationCount+count;
				this.validationCount-=count;
				return hang;
			}
		}

		#region 行标识分配
		//特殊表的分配方式的加速
		private static Hashtable SpecialBiaoShiBlock=new Hashtable();
		static LiuShuiHaoManager()
		{
			SpecialBiaoShiBlock.Add("pritato_jhsksdw_renyuanliebiao",500);
			SpecialBiaoShiBlock.Add("pritato_jhsksdw_jigoufenlei",500);
		}

		//行标识分配管理
		private static Hashtable biaoShiBuilder=new Hashtable();
		//行标识分处理过程
		private const int BiaoShiBlock = 10000;
		#endregion
        
		/// <summary>
		/// 获取表的新行标识
		/// </summary>
		/// <param name="instanceName">应用程序实例名称</param>
		/// <param name="tableName">表名</param>
		/// <returns>新的行标识</returns>
		public static int GetNewHangBiaoShi(string instanceName, string tableName,string strCommValue)
		{
			return GetNewHangBiaoShi(instanceName,tableName,strCommValue,1);
		}

		/// <summary>
		/// 获取表的新行标识
		/// </summary>
		/// <param name="instanceName">应用程序实例名称</param>
		/// <param name="tableName">表名</param>
		/// <param name="count">需要数量</param>
		/// <returns>新的行标识</returns>
		public static int GetNewHangBiaoShi(string instanceName, string tableName,string strCommValue,int count)
		{
			int hangBiaoShi;
			// Each instance, table and strCommValue has a builder of its own, as each has its own
			// counter row; the block size is looked up by instance and table.
			string key=(instanceName+tableName).ToLower();
			string builderKey=(key+"|"+strCommValue).ToLower();
			// Checking and adding under one lock, so two threads never add at the same time.
			lock(biaoShiBuilder.SyncRoot)
			if (!biaoShiBuilder.ContainsKey(builderKey))
			{
				int blockSize = BiaoShiBlock;

				if (SpecialBiaoShiBlock.ContainsKey(key))
				{
					blockSize = System.Convert.ToInt32(SpecialBiaoShiBlock[key]);
				}

				try
				{
					biaoShiBuilder.Add(builderKey,new LiuShuiHaoBuilder(instanceName,tableName,strCommValue,blockSize));
				}
				catch
				{}
			}
			//创建或获得构建器
			lock(biaoShiBuilder[builderKey])
			{
				hangBiaoShi=((LiuShuiHaoBuilder)biaoShiBuilder[builderKey]).GetNewHangBiaoShi(count);
			}
			return hangBiaoShi;
		}

	}
}
