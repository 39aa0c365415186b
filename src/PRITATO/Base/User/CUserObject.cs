using System;

namespace PRITATO.Base.User
{
	/// <summary>
	/// CUserObject类用于保存当前登陆用户的信息
	/// </summary>
	[Serializable]
	public class CUserObject
	{
		#region 用户数据
		/// <summary>
		/// 用户表标识
		/// </summary>
		private long				lngYongHuBiaoShi = -1;
		/// <summary>
		/// 用户节点表标识
		/// </summary>
		private long				lngYongHuJieDianBiaoShi = -1;
		/// <summary>
		/// 用户记录类型
		/// </summary>
		private long				lngYongHuJiLuLeiXing = -1;
		/// <summary>
		/// 用户名称
		/// </summary>
		private string				strYongHuMingCheng = "";
		/// <summary>
		/// 登陆用户名称
		/// </summary>
		private string				strYongHuDenLuMingCheng = "";
		/// <summary>
		/// 用户职务
		/// </summary>
		private string				strYongHuZhiWu = "";
		/// <summary>
		/// 用户密码
		/// </summary>
		private string				strYongHuMiMa = "" ;
		/// <summary>
		/// 用户密级
		/// </summary>
		private long				lngYongHuMiJi = 0;
		/// <summary>
		/// 用户部门
		/// </summary>
		private string				strYongHuBuMeng = "";
		#endregion 用户数据

		#region 登陆单位
		/// <summary>
		/// 一级单位标识
		/// </summary>
		private long				lngYiJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 二级单位标识
		/// </summary>
		private long				lngErJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 三级单位标识
		/// </summary>
		private long				lngSanJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 四级单位标识
		/// </summary>
		private long				lngSiJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 五级单位标识
		/// </summary>
		private long				lngWuJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 六级单位标识
		/// </summary>
		private long				lngLiuJiDanWeiBiaoShi = -1;
		/// <summary>
		/// 一级单位节点标识
		/// </summary>
		private long				lngYiJiDanWeiJieDianBiaoShi = -1;
		/// <summary>
		/// 二级单位节点标识
		/// </summary>
		private long				lngErJiDanWeiJieDianBiaoShi = -1;
		/// <summary>
		/// 三级单位节点标识
		/// </summary>
		private long				lngSanJiDanWeiJieDianBiaoShi = -1;
		/// <summary>
		/// 四级单位节点标识
		/// </summary>
		private long				lngSiJiDanWeiJieDianBiaoShi = -1;
		/// <summary>
		/// 五级单位节点标识
		/// </summary>
		private long				lngWuJiDanWeiJieDianBiaoShi = -1;
		/// <summary>
		/// 六级单位节点标识
		/// </summary>
		private long				lngLiuJiDanWeiJieDianBiaoShi = -1;
		#endregion
		
		#region 登陆方式
		/// <summary>
		/// 登陆方式
		/// </summary>
		private string				strDengLuFangShi = null;

		/// <summary>
		/// 登陆类型
		/// </summary>
		private int					intLoginType = 0;

		/// <summary>
		/// 登陆类型描述
		/// </summary>
		private string				strLoginTypeMiaoShu = null;
		#endregion


		#region 登陆错误次数

		/// <summary>
		/// 登陆错误次数限制
		/// </summary>
		private long					lngDengCuoCiShuoXianZhi = 5;
		
		/// <summary>
		/// 登陆错误次数
		/// </summary>
		private string					lngDengCuoCiShu = null;

		#endregion

		/// <summary>
		/// CUserObject构造函数
		/// </summary>
		public CUserObject() 
		{
		}

		/// <summary>
		/// 获取或设置用户表标识
		/// </summary>
		public long YongHuBiaoShi
		{
			// -1 is the unset marker for every id and unit level here, so a real id of -1 cannot
			// be told apart from "not logged in".
			get{ return lngYongHuBiaoShi; }
			set{ lngYongHuBiaoShi = value; }
		}
		/// <summary>
		/// 获取或设置用户节点标识
		/// </summary>
		public long YongHuJieDianBiaoShi
		{
			get{ return lngYongHuJieDianBiaoShi; }
			set{ lngYongHuJieDianBiaoShi = value; }
		}
		/// <summary>
		/// 获取或设置用户记录类型
		/// </summary>
		public long YongHuJiLuLeiXing
		{
			get{ return lngYongHuJiLuLeiXing; }
			set{ lngYongHuJiLuLeiXing = value; }
		}
		/// <summary>
		/// 获取或设置用户名称
		/// </summary>
		public string YongHuMingCheng
		{
			get{ return strYongHuMingCheng; }
			set{ strYongHuMingCheng = value; }
		}
		/// <summary>
		/// 获取或设置用户登陆名称
		/// </summary>
		public string YongHuDenLuMingCheng
		{
			get{ return strYongHuDenLuMingCheng; }
			set{ strYongHuDenLuMingCheng = value; }
		}
		/// <summary>
		/// 获取或设置用户职务
		/// </summary>
		public string YongHuZhiWu
		{
			get{ return strYongHuZhiWu; }
			set{ strYongHuZhiWu = value; }
		}
		/// <summary>
		/// 获取或设置用户密码
		/// </summary>
		public string YongHuMiMa
		{
			// This value is kept in the serializable session object as given; no transform is
			// applied here.
			get{ return strYongHuMiMa; }
			set{ strYongHuMiMa = value; }
		}
		/// <summary>
		/// 获取或设置用户密级
		/// </summary>
		public long  YongHuMiJi
		{
			get{ return lngYongHuMiJi; }
			set{ lngYongHuMiJi = value; }
		}
		/// <summary>
		/// 获取或设置用户部门
		/// </summary>
		public string YongHuBuMeng
		{
			get{ return strYongHuBuMeng; }
			set{ strYongHuBuMeng = value; }
		}
		/// <summary>
		/// 获取或设置登陆方式
		/// </summary>
		public string DengLuFangShi
		{
			// Unlike the other strings, DengLuFangShi and LoginTypeMiaoShu start as null, not "",
			// so callers must check for null.
			get{ return strDengLuFangShi; }
			set{ strDengLuFangShi = value; }
		}
		public int LoginType
		{
			get{return intLoginType;}
			set{intLoginType = value;}
		}
		public string LoginTypeMiaoShu
		{
			get{return strLoginTypeMiaoShu;}
			set{strLoginTypeMiaoShu = value;}
		}
		public string DengCuoCiShu
		{
			// The error count is kept as a string, not a number, and starts null; callers must
			// parse it before comparing it with the limit of 5.
			get{return lngDengCuoCiShu;}
			set{lngDengCuoCiShu = value;}
		}

		/// <summary>
		/// 一级单位标识
		/// </summary>
		public long YiJiDanWeiBiaoShi
		{
			// Setting a deeper level without clearing the deeper ones below it changes what
			// LastDanWeiBiaoShi returns, because any level other than -1 wins over the ones above
			// it.
			get{ return lngYiJiDanWeiBiaoShi; }
			set{ lngYiJiDanWeiBiaoShi = value; }
		}
	
		/// <summary>
		/// 二级单位标识
		/// </summary>
		public long ErJiDanWeiBiaoShi
		{
			get{ return lngErJiDanWeiBiaoShi; }
			set{ lngErJiDanWeiBiaoShi = value; }
		}
		
		/// <summary>
		/// 三级单位标识
		/// </summary>
		public long SanJiDanWeiBiaoShi
		{
			get{ return lngSanJiDanWeiBiaoShi; }
			set{ lngSanJiDanWeiBiaoShi = value; }
		}
		
		/// <summary>
		/// 四级单位标识
		/// </summary>
		public long SiJiDanWeiBiaoShi
		{
			get{ return lngSiJiDanWeiBiaoShi; }
			set{ lngSiJiDanWeiBiaoShi = value; }
		}

		/// <summary>
		/// 五级单位标识
		/// </summary>
		public long WuJiDanWeiBiaoShi
		{
			get{ return lngWuJiDanWeiBiaoShi; }
			set{ lngWuJiDanWeiBiaoShi = value; }
		}

		/// <summary>
		/// 六级单位标识
		/// </summary>
		public long LiuJiDanWeiBiaoShi
		{
			get{ return lngLiuJiDanWeiBiaoShi; }
			set{ lngLiuJiDanWeiBiaoShi = value; }
		}
		/// <summary>
		/// 一级单位节点标识
		/// </summary>
		public long YiJiDanWeiJieDianBiaoShi
		{
			get{ return lngYiJiDanWeiJieDianBiaoShi; }
			set{ lngYiJiDanWeiJieDianBiaoShi = value; }
		}

		/// <summary>
		/// 二级单位节点标识
		/// </summary>
		public long ErJiDanWeiJieDianBiaoShi
		{
			get{ return lngErJiDanWeiJieDianBiaoShi; }
			set{ lngErJiDanWeiJieDianBiaoShi = value; }
		}
		
		/// <summary>
		/// 三级单位节点标识
		/// </summary>
		public long SanJiDanWeiJieDianBiaoShi
		{
			get{ return lngSanJiDanWeiJieDianBiaoShi; }
			set{ lngSanJiDanWeiJieDianBiaoShi = value; }
		}
		
		/// <summary>
		/// 四级单位节点标识
		/// </summary>
		public long SiJiDanWeiJieDianBiaoShi
		{
			get{ return lngSiJiDanWeiJieDianBiaoShi; }
			set{ lngSiJiDanWeiJieDianBiaoShi = value; }
		}

		/// <summary>
		/// 五级单位节点标识
		/// </summary>
		public long WuJiDanWeiJieDianBiaoShi
		{
			get{ return lngWuJiDanWeiJieDianBiaoShi; }
			set{ lngWuJiDanWeiJieDianBiaoShi = value; }
		}

		/// <summary>
		/// 六级单位节点标识
		/// </summary>
		public long LiuJiDanWeiJieDianBiaoShi
		{
			get{ return lngLiuJiDanWeiJieDianBiaoShi; }
			set{ lngLiuJiDanWeiJieDianBiaoShi = value; }
		}

		/// <summary>
		/// 登陆单位节点标识
		/// </summary>
		public long LastDanWeiJieDianBiaoShi
		{
			get
			{
				// Walks from the sixth level up to the second and returns the first node id that
				// is not -1; if levels two to six are all -1 it returns the first level's node id,
				// which may itself be -1.
				if ( lngLiuJiDanWeiJieDianBiaoShi != -1 )
					return lngLiuJiDanWeiJieDianBiaoShi;
				else if ( lngWuJiDanWeiJieDianBiaoShi != -1 )
					return lngWuJiDanWeiJieDianBiaoShi;
				else if ( lngSiJiDanWeiJieDianBiaoShi != -1 )
					return lngSiJiDanWeiJieDianBiaoShi;
				else if ( lngSanJiDanWeiJieDianBiaoShi != -1 )
					return lngSanJiDanWeiJieDianBiaoShi;
				else if ( lngErJiDanWeiJieDianBiaoShi != -1 )
					return lngErJiDanWeiJieDianBiaoShi;
				else
					return lngYiJiDanWeiJieDianBiaoShi;
			}
		}

		/// <summary>
		/// 登陆单位标识
		/// </summary>
		public long LastDanWeiBiaoShi
		{
			get
			{
				// Same deepest-first rule as LastDanWeiJieDianBiaoShi but over the unit ids:
				// returns the sixth-level id if set, otherwise the next level up, and only falls
				// back to the first-level id when levels two to six are -1.
				if ( lngLiuJiDanWeiBiaoShi != -1 )
					return lngLiuJiDanWeiBiaoShi;
				else if ( lngWuJiDanWeiBiaoShi != -1 )
					return lngWuJiDanWeiBiaoShi;
				else if ( lngSiJiDanWeiBiaoShi != -1 )
					return lngSiJiDanWeiBiaoShi;
				else if ( lngSanJiDanWeiBiaoShi != -1 )
					return lngSanJiDanWeiBiaoShi;
				else if ( lngErJiDanWeiBiaoShi != -1 )
					return lngErJiDanWeiBiaoShi;
				else
					return lngYiJiDanWeiBiaoShi;
			}
		}
	}
}
