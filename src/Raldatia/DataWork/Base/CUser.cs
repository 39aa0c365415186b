/*
 * Loads one person's record and their place in a unit hierarchy from the DW_JiGouFenLei table and
 * keeps it in read-only properties. An instance is built from a JieDianBiaoShi value, and
 * GetUserInfo must then be called to fill the other fields. That call first copies the person's
 * own row, then loads every node's name into a table in memory to resolve the names of up to six
 * unit levels and a group. GetUsers and HasOthers query the join of DW_RenYuanLieBiao and
 * DW_JiGouFenLei, keyed by BiaoShi once GetUserInfo has set it and by JieDianBiaoShi before that.
 * Both return their results or messages instead of throwing.
 */
using System;
using System.Data;
using System.Web;
namespace Raldatia.DataWork.Base
{
	/// <summary>
	/// 记录用户的身份信息
	/// </summary>
	public class CUser
	{
		#region 公共
		/// <summary>
		///标识
		/// </summary>
		public long BiaoShi
		{
			// Each getter returns its backing field unchanged. Until GetUserInfo succeeds, the
			// fields hold their defaults: -1 for ids, an empty string for names and 0 for
			// ZhuGangWeiBiaoZhi.
			get{return _BiaoShi;}
		}
		/// <summary>
		///节点标识
		/// </summary>
		public long JieDianBiaoShi
		{
			// This is the only field the constructor sets, so it is the key GetUserInfo uses
			// unless the constructor was given -1.
			get{return _JieDianBiaoShi;}
		}

		/// <summary>
		///名称
		/// </summary>
		public string MingCheng
		{
			get{return _MingCheng;}
		}
		/// <summary>
		///名称标题
		/// </summary>
		public string MingChengBiaoTi
		{
			get{return _MingChengBiaoTi;}
		}
		/// <summary>
		///节点级别
		/// </summary>
		public long JieDianJiBie
		{
			get{return _JieDianJiBie;}
		}
		/// <summary>
		///业务人员引用人员列表的标识,0表示无此人员
		/// </summary>
		public long YeWuRenYuan
		{
			// Returns -1 when the column is DBNull, so -1 and 0 can mean different things to a
			// caller.
			get{return _YeWuRenYuan;}
		}
		/// <summary>
		///一级单位标识
		/// </summary>
		public long YiJiDanWeiBiaoShi
		{
			get{return _YiJiDanWeiBiaoShi;}
		}
		/// <summary>
		///二级单位标识
		/// </summary>
		public long ErJiDanWeiBiaoShi
		{
			get{return _ErJiDanWeiBiaoShi;}
		}
		/// <summary>
		///三级单位标识
		/// </summary>
		public long SanJiDanWeiBiaoShi
		{
			get{return _SanJiDanWeiBiaoShi;}
		}
		/// <summary>
		///四级单位标识
		/// </summary>
		public long SiJiDanWeiBiaoShi
		{
			get{return _SiJiDanWeiBiaoShi;}
		}
		/// <summary>
		///五级单位标识
		/// </summary>
		public long WuJiDanWeiBiaoShi
		{
			get{return _WuJiDanWeiBiaoShi;}
		}
		/// <summary>
		///六级单位标识
		/// </summary>
		public long LiuJiDanWeiBiaoShi
		{
			get{return _LiuJiDanWeiBiaoShi;}
		}
		/// <summary>
		///组织标识
		/// </summary>
		public long ZuBiaoShi
		{
			get{return _ZuBiaoShi;}
		}
		/// <summary>
		///组织节点标识
		/// </summary>
		public long ZuJieDianBiaoShi
		{
			get{return _ZuJieDianBiaoShi;}
		}
		/// <summary>
		///一级单位名称
		/// </summary>
		public string YiJiDanWeiMingCheng
		{
			get{return _YiJiDanWeiMingCheng;}
		}
		/// <summary>
		///二级单位名称
		/// </summary>
		public string ErJiDanWeiMingCheng
		{
			get{return _ErJiDanWeiMingCheng;}
		}
		/// <summary>
		///三级单位名称
		/// </summary>
		public string SanJiDanWeiMingCheng
		{
			get{return _SanJiDanWeiMingCheng;}
		}
		/// <summary>
		///四级单位名称
		/// </summary>
		public string SiJiDanWeiMingCheng
		{
			get{return _SiJiDanWeiMingCheng;}
		}
		/// <summary>
		///五级单位名称
		/// </summary>
		public string WuJiDanWeiMingCheng
		{
			get{return _WuJiDanWeiMingCheng;}
		}
		/// <summary>
		///六级单位名称
		/// </summary>
		public string LiuJiDanWeiMingCheng
		{
			get{return _LiuJiDanWeiMingCheng;}
		}
		/// <summary>
		///组名称
		/// </summary>
		public string ZuMingCheng
		{
			get{return _ZuMingCheng;}
		}

		/// <summary>
		///一级单位节点标识
		/// </summary>
		public long YiJiDanWeiJieDianBiaoShi
		{
			get{return _YiJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///二级单位节点标识
		/// </summary>
		public long ErJiDanWeiJieDianBiaoShi
		{
			get{return _ErJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///三级单位节点标识
		/// </summary>
		public long SanJiDanWeiJieDianBiaoShi
		{
			get{return _SanJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///四级单位节点标识
		/// </summary>
		public long SiJiDanWeiJieDianBiaoShi
		{
			get{return _SiJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///五级单位节点标识
		/// </summary>
		public long WuJiDanWeiJieDianBiaoShi
		{
			get{return _WuJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///六级单位节点标识
		/// </summary>
		public long LiuJiDanWeiJieDianBiaoShi
		{
			get{return _LiuJiDanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///主岗位标志
		/// </summary>
		public int ZhuGangWeiBiaoZhi
		{
			// Defaults to 0 rather than -1, both before loading and when the column is DBNull.
			get{return _ZhuGangWeiBiaoZhi;}
		}
		/// <summary>
		///单位标识
		/// </summary>
		public long DanWeiBiaoShi
		{
			// Not read from a column. GetUserInfo derives it from the deepest level whose node id
			// is set, and it stays -1 when no level node id is set.
			get{return _DanWeiBiaoShi;}
		}
		/// <summary>
		///单位节点标识
		/// </summary>
		public long DanWeiJieDianBiaoShi
		{
			get{return _DanWeiJieDianBiaoShi;}
		}
		/// <summary>
		///单位名称
		/// </summary>
		public string DanWeiMingCheng
		{
			// Follows the same derivation as DanWeiBiaoShi. It can be empty even when a level is
			// set, if no row or only a DBNull name matched that node.
			get{return _DanWeiMingCheng;}
		}
		#endregion
		#region 属性
		/// <summary>
		/// 系统标识
		/// </summary>
		private long _BiaoShi=-1;
		/// <summary>
		/// 节点标识
		/// </summary>
		private long _JieDianBiaoShi=-1;
		/// <summary>
		/// 名称
		/// </summary>
		private string _MingCheng="";
		/// <summary>
		/// 名称标题
		/// </summary>
		private string _MingChengBiaoTi="";
		/// <summary>
		/// 节点级别
		/// </summary>
		private long _JieDianJiBie=-1;
		/// <summary>
		///  业务人员标识
		/// </summary>
		private long _YeWuRenYuan=-1;
		/// <summary>
		/// 一级单位标识
		/// </summary>
		private long _YiJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 二级单位标识
		/// </summary>
		private long _ErJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 三级单位标识
		/// </summary>
		private long _SanJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 四级单位标识
		/// </summary>
		private long _SiJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 五级单位标识
		/// </summary>
		private long _WuJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 六级单位标识
		/// </summary>
		private long _LiuJiDanWeiBiaoShi=-1;
		/// <summary>
		/// 组织标识
		/// </summary>
		private long _ZuBiaoShi=-1;
		/// <summary>
		/// 组织节点标识
		/// </summary>
		private long _ZuJieDianBiaoShi=-1;
		/// <summary>
		/// 一级单位名称
		/// </summary>
		private string _YiJiDanWeiMingCheng="";
		/// <summary>
		/// 二级单位名称
		/// </summary>
		private string _ErJiDanWeiMingCheng="";
		/// <summary>
		/// 三级单位名称
		/// </summary>
		private string _SanJiDanWeiMingCheng="";
		/// <summary>
		/// 四级单位名称
		/// </summary>
		private string _SiJiDanWeiMingCheng="";
		/// <summary>
		/// 五级单位名称
		/// </summary>
		private string _WuJiDanWeiMingCheng="";
		/// <summary>
		/// 六级单位名称
		/// </summary>
		private string _LiuJiDanWeiMingCheng="";
		/// <summary>
		/// 组名称
		/// </summary>
		private string _ZuMingCheng="";
		/// <summary>
		/// 一级单位节点标识
		/// </summary>
		private long _YiJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 二级单位节点标识
		/// </summary>
		private long _ErJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 三级单位节点标识
		/// </summary>
		private long _SanJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 四级单位节点标识
		/// </summary>
		private long _SiJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 五级单位节点标识
		/// </summary>
		private long _WuJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 六级单位节点标识
		/// </summary>
		private long _LiuJiDanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 主岗位标志
		/// </summary>
		private int _ZhuGangWeiBiaoZhi=0;
		/// <summary>
		/// 单位标识
		/// </summary>
		private long _DanWeiBiaoShi=-1;
		/// <summary>
		/// 单位节点标识
		/// </summary>
		private long _DanWeiJieDianBiaoShi=-1;
		/// <summary>
		/// 单位名称
		/// </summary>
		private string _DanWeiMingCheng="";
		#endregion
		#region 方法

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="alJieDianBiaoShi"></param>
		public CUser(long alJieDianBiaoShi)
		{
			// _BiaoShi stays -1 here, so GetUserInfo selects by this node id. Passing -1 makes it
			// select by BiaoShi = -1 instead.
			_JieDianBiaoShi=alJieDianBiaoShi;
		}

		/// <summary>
		/// 获取用户信息
		/// </summary>
		/// <returns></returns>
		public string GetUserInfo()
		{
			// An empty result means success. Any other value is a message describing why loading
			// stopped.
			string Res="";
			SysData s=new SysData();
			IDataReader objdr=null;
			try
			{
				// The query fetches more columns than the code below reads. Only the columns read
				// through objdr[...] need to exist in the result.
				string Yuan="HangBiaoShi,JiLuLeiXing,JieDianBiaoShi,BiaoShi," +
							"MingCheng,MingChengBiaoTi,CiXu,YiJiDanWeiBiaoShi,ErJiDanWeiBiaoShi," +
							"SanJiDanWeiBiaoShi,SiJiDanWeiBiaoShi,WuJiDanWeiBiaoShi,LiuJiDanWeiBiaoShi," +
							"ZuBiaoShi,YiJiDanWeiJieDianBiaoShi,ErJiDanWeiJieDianBiaoShi,SanJiDanWeiJieDianBiaoShi," +
							"SiJiDanWeiJieDianBiaoShi,WuJiDanWeiJieDianBiaoShi,LiuJiDanWeiJieDianBiaoShi,ZuJieDianBiaoShi," +
							"JieDianJiBie,JieDianZhuangTai,XianShi,ZaiLiZhiZhuangTai,BeiYongZiFu,BeiYongZi,BanBenHao," +
							"YuanXiTongDaiMa,DanWeiDuiZhaoMa,JianCheng,DanHanHao,DaZongHao,LiJuanBiaoShi,XFDanWeiMa,YeWuRenYuan," +
							"WenJianGuiDaiMa,XianShiQuanXian,LianJieDiZhi,MuBiaoYeMian1,XianShiZhuYe1,JieDianBiaoShi1,JieDianBiaoShi2," +
							"JieDianBiaoShi3,MingCheng1,MingCheng2,MingCheng3,IsLingDao1,IsLingDao2,IsLingDao3," +
							"WaiDanWeiXianShi,ZhiWu,ZhuangTai,ZhuGangWeiBiaoZhi";
				string sql="";
				// The node id takes priority over BiaoShi. Both branches keep only rows whose
				// JiLuLeiXing is 2 or 3.
				if (_JieDianBiaoShi!=-1) 
					sql=" SELECT "+Yuan+" FROM DW_JiGouFenLei WHERE (JiLuLeiXing=2 or JiLuLeiXing=3) and JieDianBiaoShi="+_JieDianBiaoShi.ToString();

				else
					sql=" SELECT "+Yuan+" FROM DW_JiGouFenLei WHERE (JiLuLeiXing=2 or JiLuLeiXing=3) and BiaoShi="+_BiaoShi.ToString();
				objdr=s.ExecuteReader(sql);
				// Only the first matching row is read, so if several rows match the key, the rest
				// are ignored.
				if(objdr!=null&&objdr.Read())
				{
					// Each column maps DBNull to the field's default. Convert.ToInt64 throws on a
					// value that is not numeric, and the catch below turns that into the returned
					// message.
					_BiaoShi=Convert.IsDBNull(objdr["BiaoShi"]) ? -1 : Convert.ToInt64(objdr["BiaoShi"]);
					_JieDianBiaoShi=Convert.IsDBNull(objdr["JieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["JieDianBiaoShi"]);
					_MingCheng=Convert.IsDBNull(objdr["MingCheng"]) ? "" : objdr["MingCheng"].ToString();
					_MingChengBiaoTi=Convert.IsDBNull(objdr["MingChengBiaoTi"]) ? "" : objdr["MingChengBiaoTi"].ToString();
					_JieDianJiBie=Convert.IsDBNull(objdr["JieDianJiBie"]) ? -1 : Convert.ToInt64(objdr["JieDianJiBie"]);
					_YeWuRenYuan=Convert.IsDBNull(objdr["YeWuRenYuan"]) ? -1 : Convert.ToInt64(objdr["YeWuRenYuan"]);
					_LiuJiDanWeiBiaoShi=Convert.IsDBNull(objdr["LiuJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["LiuJiDanWeiBiaoShi"]);
					_WuJiDanWeiBiaoShi=Convert.IsDBNull(objdr["WuJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["WuJiDanWeiBiaoShi"]);
					_SiJiDanWeiBiaoShi=Convert.IsDBNull(objdr["SiJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["SiJiDanWeiBiaoShi"]);
					_SanJiDanWeiBiaoShi=Convert.IsDBNull(objdr["SanJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["SanJiDanWeiBiaoShi"]);
					_ErJiDanWeiBiaoShi=Convert.IsDBNull(objdr["ErJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["ErJiDanWeiBiaoShi"]);
					_YiJiDanWeiBiaoShi=Convert.IsDBNull(objdr["YiJiDanWeiBiaoShi"]) ? -1 : Convert.ToInt64(objdr["YiJiDanWeiBiaoShi"]);
					_ZuBiaoShi=Convert.IsDBNull(objdr["ZuBiaoShi"]) ? -1 : Convert.ToInt64(objdr["ZuBiaoShi"]);
					_LiuJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["LiuJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["LiuJiDanWeiJieDianBiaoShi"]);
					_WuJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["WuJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["WuJiDanWeiJieDianBiaoShi"]);
					_SiJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["SiJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["SiJiDanWeiJieDianBiaoShi"]);
					_SanJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["SanJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["SanJiDanWeiJieDianBiaoShi"]);
					_ErJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["ErJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["ErJiDanWeiJieDianBiaoShi"]);
					_YiJiDanWeiJieDianBiaoShi=Convert.IsDBNull(objdr["YiJiDanWeiJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["YiJiDanWeiJieDianBiaoShi"]);
					_ZuJieDianBiaoShi=Convert.IsDBNull(objdr["ZuJieDianBiaoShi"]) ? -1 : Convert.ToInt64(objdr["ZuJieDianBiaoShi"]);
					_ZhuGangWeiBiaoZhi=Convert.IsDBNull(objdr["ZhuGangWeiBiaoZhi"]) ? 0 : Convert.ToInt32(objdr["ZhuGangWeiBiaoZhi"]);
					
					//将各级单位内容填入,在某些情况下,返回一套数据,判断条件可以更具具体情况加以改换
					
						sql="Select JieDianBiaoShi,MingCheng From DW_JiGouFenLei ";
						// The full id/name list is loaded once, so each level name below is a
						// lookup in memory rather than another query.
						SysData sMingCheng=new SysData();
												
						DataTable dt=sMingCheng.OpenData(sql).Tables[0];
						DataRow[] drtemp=null;
						// The six levels are checked in order from one to six, and each set level
						// overwrites the DanWei fields. The deepest set level wins even if a level
						// between is missing. Example: level one = 10, level two = 20, level three
						// = -1, level four = 40 gives DanWeiJieDianBiaoShi = 40 and that node's
						// name.
						if (_YiJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_YiJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_YiJiDanWeiJieDianBiaoShi;
							// The filter is built by joining text to a long, so negative ids
							// produce expressions such as "JiedianBiaoShi=-5".
							drtemp=dt.Select("JiedianBiaoShi="+_YiJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_YiJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							// This runs even when no name was found, so DanWeiMingCheng then takes
							// the level's current name, which is empty by default.
							_DanWeiMingCheng=_YiJiDanWeiMingCheng;
						}	
						if (_ErJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_ErJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_ErJiDanWeiJieDianBiaoShi;
							drtemp=dt.Select("JiedianBiaoShi="+_ErJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_ErJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							_DanWeiMingCheng=_ErJiDanWeiMingCheng;
						}
						if (_SanJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_SanJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_SanJiDanWeiJieDianBiaoShi;
							drtemp=dt.Select("JiedianBiaoShi="+_SanJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_SanJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							_DanWeiMingCheng=_SanJiDanWeiMingCheng;
						}
						if (_SiJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_SiJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_SiJiDanWeiJieDianBiaoShi;
							drtemp=dt.Select("JiedianBiaoShi="+_SiJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_SiJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							_DanWeiMingCheng=_SiJiDanWeiMingCheng;
						}
						if (_WuJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_WuJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_WuJiDanWeiJieDianBiaoShi;	
							drtemp=dt.Select("JiedianBiaoShi="+_WuJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_WuJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							_DanWeiMingCheng=_WuJiDanWeiMingCheng;
						}
						if (_LiuJiDanWeiJieDianBiaoShi!=-1)
						{
							_DanWeiBiaoShi=_LiuJiDanWeiBiaoShi;
							_DanWeiJieDianBiaoShi =_LiuJiDanWeiJieDianBiaoShi;
							drtemp=dt.Select("JiedianBiaoShi="+_LiuJiDanWeiJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_LiuJiDanWeiMingCheng=drtemp[0]["MingCheng"].ToString();
							_DanWeiMingCheng=_LiuJiDanWeiMingCheng;
						}
						// The group name is looked up by ZuJieDianBiaoShi, not by ZuBiaoShi. If
						// ZuBiaoShi is set but the group node id is -1, the lookup looks for node
						// -1.
						if (_ZuBiaoShi!=-1)
						{
							drtemp=dt.Select("JiedianBiaoShi="+_ZuJieDianBiaoShi);
							if (drtemp.Length>0 && drtemp[0]["MingCheng"]!=DBNull.Value)
								_ZuMingCheng=drtemp[0]["MingCheng"].ToString();
						}
						// Only the local table is released. The level and group names already
						// copied into fields stay.
						dt.Dispose();
						dt=null;
						sMingCheng=null;
				}
				else
				{
					// No row matched the key, so every field except the key keeps its default.
					Res="不是有效用户!";
				}
				objdr.Dispose();
				objdr=null;
			}
			catch(Exception e)
			{
				// Fields assigned before the exception keep their new values, so a failed call can
				// leave the object partly filled.
				Res=e.Message;
				if (objdr!=null) objdr.Dispose();
			}
			return Res;

		}

		#region 得到用户信息
		/// <summary> 得到用户信息
		/// 
		/// </summary>
		/// <returns></returns>
		public DataSet GetUsers()
		{
			// Each result row is one joined person/node pair. DanWei concatenates the names of the
			// six level nodes in order, with no separator, and a missing level adds ''. A null
			// YiJiDanWeiBiaoShi is replaced by a fixed value, while the other level ids pass
			// through as they are.
			SysData s=new SysData();
			string sqlCmd="";
			sqlCmd+=" SELECT a.RenYuanMingCheng, a.BiaoShi ,b.JieDianBiaoShi, " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.YiJiDanWeiJieDianBiaoShi), '')+  " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.ErJiDanWeiJieDianBiaoShi), '') + " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.SanJiDanWeiJieDianBiaoShi), '') + " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.SiJiDanWeiJieDianBiaoShi), '')+  " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.WuJiDanWeiJieDianBiaoShi), '') + " +
				"ISNULL((SELECT MingCheng FROM Dw_JiGouFenLei WHERE Dw_JiGouFenLei.JieDianBiaoShi = b.LiuJiDanWeiJieDianBiaoShi), '') AS DanWei, " +
				"(SELECT MingCheng FROM Dw_JiGouFenLei WHERE dw_JiGouFenLei.JieDianBiaoShi = b.ZuJieDianBiaoShi) AS ZuMingCheng, " + 
				" ISNULL(b.YiJiDanWeiBiaoShi, '999999999') AS YiJiDanWeiBiaoShi," +
				"b.ErJiDanWeiBiaoShi, b.SanJiDanWeiBiaoShi, b.SiJiDanWeiBiaoShi,"+
				"b.WuJiDanWeiBiaoShi, b.LiuJiDanWeiBiaoShi, b.CiXu "+
				"FROM dbo.DW_RenYuanLieBiao a Inner "+ 
				"JOIN dbo.DW_JiGouFenLei b ON b.BiaoShi = a.BiaoShi ";
			// Any positive BiaoShi is used directly, which is normally the case only after
			// GetUserInfo has filled it. A zero or negative value falls back to every BiaoShi
			// found on the row with this node id.
			if (_BiaoShi>0)
				sqlCmd+=" WHERE (a.BiaoShi ="+_BiaoShi.ToString()+")";
			else
				sqlCmd+=" Where a.BiaoShi In (Select BiaoShi From DW_JiGouFenLei Where DW_JiGouFenLei.JieDianBiaoShi="+_JieDianBiaoShi.ToString()+")";
			// The DataSet from OpenData is returned as is, and this method adds no error handling.
			return s.OpenData(sqlCmd);
		}
		
		#endregion
		#region 判断是否是复合用户
		/// <summary>
		/// 判断是否是复合用户
		/// </summary>
		/// <returns></returns>
		public string HasOthers(out bool HasOthers)
		{
			// The out value is set first, so every return path, including the early guard and the
			// catch, leaves it defined as false unless the count proves otherwise.
			HasOthers=false;
			string Err="";
			// At least one key must be set. This holds after construction unless the constructor
			// was given -1.
			if (_BiaoShi==-1&&_JieDianBiaoShi==-1)
			{
				Err="没有为标识或节点标识赋值！";
				return Err;
			}
			SysData s=new SysData();
			string strSql="";
			try{
				// The count covers the joined rows that share the person's BiaoShi. More than one
				// row means the same person appears on several nodes.
				strSql+=" SELECT Count(JieDianBiaoShi) as Counter FROM dbo.DW_RenYuanLieBiao a Inner "+ 
							"JOIN dbo.DW_JiGouFenLei b ON b.BiaoShi = a.BiaoShi ";
				if (_BiaoShi>0)
					strSql+=" WHERE (a.BiaoShi ="+_BiaoShi.ToString()+")";
				else
					strSql+=" Where a.BiaoShi In (Select BiaoShi From DW_JiGouFenLei Where DW_JiGouFenLei.JieDianBiaoShi="+_JieDianBiaoShi.ToString()+")";
				string strtemp="";
				// The count is read only when the call returns an empty string. Any other return
				// leaves HasOthers false and is passed back to the caller.
				Err=s.GetOnlyFieldValue(strSql,"Counter",ref strtemp);
				if (Err=="")
				{
					// The count comes back as text. Convert.ToInt32 throws if the text is not
					// numeric, and that lands in the catch. A count of exactly 1 or 0 leaves
					// HasOthers false.
					if (Convert.ToInt32(strtemp)>1) HasOthers=true;
				}
			}
			catch(Exception e)
			{
				Err=e.Message;
			}
			finally
			{
				// Only the local reference is dropped here. The method's result comes from Err,
				// set in the try or the catch.
				s=null;
			}
			// An empty string means the check ran. Otherwise the string is the guard message, the
			// message from GetOnlyFieldValue or the exception text.
			return Err;
		}

		#endregion
		#endregion
    }
}
