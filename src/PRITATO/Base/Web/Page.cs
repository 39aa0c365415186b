/*
 * Base class for web pages that keeps the logged-in user's details in ASP.NET session state and
 * sends visitors without an identity back to /default.aspx. The constructor attaches
 * CheckUserIdentity to Load, so every derived page redirects on load unless UserBiaoShi has been
 * set earlier in the session. Each user property reads and writes one "Cache:..." session key and
 * returns a default when the key is missing. Per-module server identifiers and right tables are
 * stored under a prefix plus ":" plus a module code. Helpers read a request value from the form
 * and then the query string, and convert text to and from Base64 of its UTF-8 bytes.
 */
using System;
using System.Text;
using System.Web;
using System.Collections;
using System.Security.Cryptography;

namespace PRITATO.Base.Web
{
	public class Page : System.Web.UI.Page
	{
		/// <summary>
		/// Session keys. Each user property reads and writes exactly one of them, while
		/// MODULEFUWUQIBIAOSHI and MODULERIGHT are prefixes that are completed with a module code.
		/// </summary>
		private const string USERCODE = "Cache:UserCode";
		private const string USERBIAOSHI = "Cache:UserBiaoShi";
		private const string USERPWD = "Cache:UserPWD";
		private const string USERNAME = "Cache:UserName";
        private const string USERNAMETITLE = "Cache:UserTitle";
        private const string USERJIEDIANBIAOSHI = "Cache:UserJieDianBiaoShi";
        private const string USERJIEDIANJIBIE = "Cache:UserJieDianJiBie";
		private const string USERDEPTNAME = "Cache:UserDeptName";
        private const string USERDEPTBIAOSHI = "Cache:UserDeptBiaoShi";
        private const string ZUBIEBIAOSHI = "Cache:ZuBieBiaoShi";
		private const string USERTYPE = "Cache:UserType";
        private const string USERSTYLE = "Cache:UserStyle";
        private const string USERWEBSTYLE = "Cache:UserWebStyle";
		private const string LOGINTYPE = "Cache:LoginType";
		private const string USERMIJI = "Cache:UserMiJi";
        private const string MODULEFUWUQIBIAOSHI = "Cache:ModuleFuWuQiBiaoShi";
        private const string MODULERIGHT = "Cache:ModuleRight";
        private const string ISSYSADMIN = "Cache:IsSysAdmin";

		public Page()
		{
			// Subscribing in the constructor makes the identity check run for every derived page
			// without any call of its own.
			this.Load += new EventHandler(Page_Load);
		}

		#region Session值设置与取值
        private void Page_Load(object sender, EventArgs e)
        {
            CheckUserIdentity();
        }


		/// <summary>
		/// UserCode
		/// </summary>
		public string UserCode
		{
			get
			{
                // A missing key reads as "", so callers cannot tell an unset value from an empty
                // one.
                if (Session[USERCODE] == null)
                    return "";
				else
					return Session[USERCODE].ToString();

			}
			set
			{
				Session[USERCODE] = value;
			}
		}
		/// <summary>
		/// strUserBiaoShi
		/// </summary>
		public string UserBiaoShi
		{
			get
			{
                // CheckUserIdentity tests this key. Setting it to "" or null makes the next page
                // load redirect.
                if (Session[USERBIAOSHI] != null)
                    return Session[USERBIAOSHI].ToString();
                else
                    return "";
			}
			set
			{
				Session[USERBIAOSHI] = value;
			}
		}
		/// <summary>
		/// strUserPassWord
		/// </summary>
		public string UserPassWord
		{
			get
			{
                if (Session[USERPWD] == null)
                    return "";
				else
					return Session[USERPWD].ToString() ;
			}
			set
			{
				Session[USERPWD] = value;
			}
		}
		/// <summary>
		/// strUserName
		/// </summary>
		public string UserName
		{
			get
			{
                if (Session[USERNAME] == null)
                    return "";
                else
					return Session[USERNAME].ToString();
			}
			set
			{
				Session[USERNAME] = value;
			}

		}

        /// <summary>
        /// strUserTitle
        /// </summary>
        public string UserTitle
        {
            get
            {
                if (Session[USERNAMETITLE] == null)
                    return "";
                else
                    return Session[USERNAMETITLE].ToString();
            }
            set
            {
                Session[USERNAMETITLE] = value;
            }

        }
        /// <summary>
        /// strUserJieDianBiaoShi
        /// </summary>
        public string UserJieDianBiaoShi
        {
            get
            {
                if (Session[USERJIEDIANBIAOSHI] != null)
                    return Session[USERJIEDIANBIAOSHI].ToString();
                else
                    return "";
            }
            set
            {
                Session[USERJIEDIANBIAOSHI] = value;
            }

        }
        /// <summary>
        /// strUserJieDianJiBie
        /// </summary>
        public string UserJieDianJiBie
        {
            get
            {
                // Falls back to "1700" only when the key is missing. An empty stored string is
                // returned unchanged, unlike UserMiJi or LoginType.
                if (Session[USERJIEDIANJIBIE] != null)
                    return Session[USERJIEDIANJIBIE].ToString();
                else
                    return "1700";
            }
            set
            {
                Session[USERJIEDIANJIBIE] = value;
            }

        }
		/// <summary>
		/// strUserDeptName
		/// </summary>
		public string UserDeptName
		{
			get
			{
                if (Session[USERDEPTNAME] == null)
                    return "";
				else
					return Session[USERDEPTNAME].ToString();
			}
			set
			{
				Session[USERDEPTNAME] = value;
			}

		}
        /// <summary>
        /// strUserDeptBiaoShi
        /// </summary>
        public string UserDeptBiaoShi
        {
            get
            {
                if (Session[USERDEPTBIAOSHI] == null)
                    return "";
                else
                    return Session[USERDEPTBIAOSHI].ToString();
            }
            set
            {
                Session[USERDEPTBIAOSHI] = value;
            }

        }
		/// <summary>
		/// 用户密级
		/// </summary>
		public string UserMiJi
		{
			get
			{
                // Both a missing value and an empty value read as "-1".
                if (Session[USERMIJI] == null || Session[USERMIJI].ToString() == "")
                    return "-1";
				else
					return Session[USERMIJI].ToString();
			}
			set
			{
				Session[USERMIJI] = value;
			}
		}
        /// <summary>
        /// strZuBieBiaoShi
        /// </summary>
        public string ZuBieBiaoShi
        {
            get
            {
                if (Session[ZUBIEBIAOSHI] != null)
                    return Session[ZUBIEBIAOSHI].ToString();
                else
                    return "";
            }
            set
            {
                Session[ZUBIEBIAOSHI] = value;
            }
        }
		/// <summary>
		/// 当前登录用户类型
		/// </summary>

		public string UserType
		{
			get
			{
                if (Session[USERTYPE] == null || Session[USERTYPE].ToString() == "")
                    return "";
				else
					return Session[USERTYPE].ToString() ;

			}
			set
			{
				Session[USERTYPE] = value;
			}
		}

        /// <summary>
        /// 用户风格
        /// </summary>

        public string UserStyle
        {
            get
            {
                // A missing or empty value falls back to the /styles/style1 path.
                if (Session[USERSTYLE] == null || Session[USERSTYLE].ToString()==""  )
                    return "/styles/style1";
                else
                    return Session[USERSTYLE].ToString();

            }
            set
            {
                Session[USERSTYLE] = value;
            }
        }
        /// <summary>
        /// 用户风格
        /// </summary>

        public string UserWebStyle
        {
            get
            {
                // Uses its own key, separate from UserStyle, with the same fallback path.
                if (Session[USERWEBSTYLE] == null || Session[USERWEBSTYLE].ToString()=="")
                    return "/styles/style1";
                else
                    return Session[USERWEBSTYLE].ToString();

            }
            set
            {
                Session[USERWEBSTYLE] = value;
            }
        }
		/// <summary>
		/// 登录类型（1为用户登录，2为领导登录）
		/// </summary>
		public string LoginType
		{
			get
			{
                // A missing or empty value reads as "1".
                if (Session[LOGINTYPE] == null || Session[LOGINTYPE].ToString() =="")
                    return "1";
				else
					return Session[LOGINTYPE].ToString();

			}
			set
			{
				Session[LOGINTYPE] = value;
			}
		}

        /// <summary>
        /// 是否系统管理员
        /// </summary>
        public bool isSysAdmin
        {
            get
            {
                // A non-empty stored value is unboxed with a cast, so it must have been stored as
                // a bool, as the setter does. Any other type throws InvalidCastException.
                if (Session[ISSYSADMIN] == null || Session[ISSYSADMIN].ToString() == "")
                    return false;
                else
                    return (bool)Session[ISSYSADMIN];
            }
            set
            {
                Session[ISSYSADMIN] = value;
            }
        }
		#endregion

        #region "获取所在模块的服务器ID"
        public string GetModuleFuWuQiBiaoShi(string YeWuKuDaiMa)
        {
            string result = "";
            // A null or empty module code means "Fw_Systems" here and in the three methods below,
            // so they all share that module's session keys.
            if (YeWuKuDaiMa == "" || YeWuKuDaiMa == null)
                YeWuKuDaiMa = "Fw_Systems";

            // Only the four listed codes map to a server identifier, each to itself. Any other
            // code yields "", and that "" is still stored: a code "X" stores "" under
            // "Cache:ModuleFuWuQiBiaoShi:X".
            switch (YeWuKuDaiMa)
            {
                case "Fw_Systems":
                    result = "Fw_Systems";
                    break;
                case "PRITATO_KaiFaPingTai":
                    result = "PRITATO_KaiFaPingTai";
                    break;
                case "PRITATO_GongZuoLiu":
                    result = "PRITATO_GongZuoLiu";
                    break;
                case "PRITATO_XinXiMenHu":
                    result = "PRITATO_XinXiMenHu";
                    break;
            }
            // The result is written to session on every call, and this method never reads a stored
            // value back.
            SetModuleFuWuQiBiaoShi(YeWuKuDaiMa, result);
            return result;
        }
        public void SetModuleFuWuQiBiaoShi(string YeWuKuDaiMa, string FuWuQiBiaoShi)
        {
            if (YeWuKuDaiMa == "" || YeWuKuDaiMa == null)
                YeWuKuDaiMa = "Fw_Systems";
            // Key example: the module code "Fw_Systems" gives
            // "Cache:ModuleFuWuQiBiaoShi:Fw_Systems".
            Session[MODULEFUWUQIBIAOSHI + ":" + YeWuKuDaiMa] = FuWuQiBiaoShi;
        }
        public Hashtable GetModuleRight(string YeWuKuDaiMa)
        {
            Hashtable htm = null;

            if (YeWuKuDaiMa == "" || YeWuKuDaiMa == null)
                YeWuKuDaiMa = "Fw_Systems";

            // Returns null when no table has been stored for the module. A stored object that is
            // not a Hashtable makes the cast throw.
            if (Session[MODULERIGHT + ":" + YeWuKuDaiMa] != null)
            {
                htm = (Hashtable)Session[MODULERIGHT + ":" + YeWuKuDaiMa];
            }
            return htm;
        }
        public void SetModuleRight(string YeWuKuDaiMa, Hashtable ModuleRight)
        {
            if (YeWuKuDaiMa == "" || YeWuKuDaiMa == null)
                YeWuKuDaiMa = "Fw_Systems";
            Session[MODULERIGHT + ":" + YeWuKuDaiMa] = ModuleRight;
        }
        #endregion


		#region Form值获取
		public string GetRequestValue(string RequestName)
		{
			//基类就封装这个方法，子类通过调用此方法，对request对象数据进行封装

			string requestValue = "";
			// Form fields win, but an empty form value counts as missing and falls back to the
			// query string. For example, form id="" with query ?id=5 returns "5".
			requestValue = Request.Form.Get(RequestName); //从表单中获取

			if (requestValue == null || requestValue == "")
			{
				requestValue = Request.QueryString.Get(RequestName);
			}
			// Never returns null: a name absent from both collections gives "".
			if (requestValue == null || requestValue == "")
			{
				requestValue = "";
			}
			return requestValue;
		}
		#endregion

		#region 判断是否登录
        public void CheckUserIdentity()
        {
            // The one-argument Response.Redirect ends the response, so nothing after the check
            // runs for a visitor without UserBiaoShi.
            if (Session[USERBIAOSHI] == null || Session[USERBIAOSHI].ToString() == "")
            {
                Response.Redirect("/default.aspx");
            }
        }
		#endregion		

		#region 编码
		/// <summary>
		/// 使用UTF8编码加密
		/// </summary>
		/// <param name="asDecodeText">要加密字符串</param>
		/// <returns>输出字符串</returns>
		public string EnCodeUTF8Text(string asDecodeText)
		{
			// Returns the Base64 text of the UTF-8 bytes, so "abc" becomes "YWJj". A null input
			// makes GetBytes throw, and "" is returned.
			string rtnDec = "";
			try
			{
				UTF8Encoding u8EnCode=new UTF8Encoding();
				byte[] msgB =u8EnCode.GetBytes(asDecodeText);
				rtnDec =Convert.ToBase64String(msgB);
			}
			catch 
			{
				rtnDec = "";
			}
			return rtnDec;
		}

		/// <summary>
        /// 判断是不是日期类型
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool isDate(string strValue)
        {
            // Parses with Convert.ToDateTime in the current culture. A null string converts to
            // DateTime.MinValue and returns true.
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
		/// 使用UTF8编码解密
		/// </summary>
		/// <param name="asEnCodeText">要解密字符串</param>
		/// <returns>输出字符串</returns>
		public string DecodeUTF8Text(string asEnCodeText)
		{
			// Reverses EnCodeUTF8Text. Text that is not valid Base64 makes FromBase64String throw
			// and "" is returned, so "" cannot tell a failed decode from an empty original.
			string rtnDec = "";
			try
			{
				byte[] msgBinput =Convert.FromBase64String(asEnCodeText);
				UTF8Encoding u8Dec=new UTF8Encoding();
				rtnDec = u8Dec.GetString(msgBinput);
			}
			catch 
			{
				rtnDec = "";
			}
			return rtnDec;
		}
		#endregion

    }
}
