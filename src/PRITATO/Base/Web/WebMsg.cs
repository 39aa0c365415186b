/*
 * Writes small script blocks straight into the current HTTP response so the browser shows an
 * alert, opens a window or goes back, and also reads and escapes request text. Each output method
 * uses HttpContext.Current and writes at once, so the script lands wherever the response is at the
 * time of the call. Strings placed in JavaScript literals go through
 * HttpUtility.JavaScriptStringEncode; numbers are appended as they are.
 */
using System;
using System.Text;
using System.Web;

namespace PRITATO.Base.Web
{
	/// <summary>
	/// WebMsg 向web页面返回信息
	/// </summary>
	public class WebMsg
	{
		public WebMsg()
		{
			
		}

		/// <summary>
		/// 弹出消息框
		/// </summary>
		/// <param name="message"></param>
		public static void Alert(string message) 
		{
			StringBuilder builder=new StringBuilder();
			builder.Append("<Script language='JavaScript'>");
			builder.Append("alert('");
			// JavaScriptStringEncode escapes quotes, backslashes and control characters, keeping
			// the message inside the single-quoted literal.
			builder.Append(HttpUtility.JavaScriptStringEncode(message));
			builder.Append("');</Script>");
			HttpContext.Current.Response.Write(builder);
		}
		
		//新窗口打开指定URL区域调整参数
		/// <summary>
		/// 从Web页面中打开模式对话框
		/// </summary>
		/// <param name="strURL"></param>
		/// <param name="intWidth"></param>
		/// <param name="intHeight"></param>
		/// <param name="aryParam"></param>
		/// <param name="style"></param>
		public static void openDialog(string strURL,double intWidth,double intHeight,string aryParam,int style)
		{		
			// Styles 1, 3, 5 and 7 enlarge the window: a 400 by 300 request becomes 440 wide and
			// 315 high.
			if ((style == 1) || (style == 3) || (style == 5) || (style ==7))
			{
				intHeight *= 1.05;
				intWidth  *= 1.1;
			}
			StringBuilder builder = new StringBuilder();
			builder.Append("<script language=javascript>");
			builder.Append("var h = window.screen.availHeight;");
			builder.Append("var w = window.screen.availWidth;");
			builder.Append("var objh = " + intHeight + ";");
			builder.Append("var objw = " + intWidth + ";");
			// These centre the window on the available screen: with h of 768 and objh of 315,
			// Settop is 226.5.
			builder.Append("var Settop = (h-objh)/ 2;");
			builder.Append("var Setleft = (w-objw)/ 2;");			

			builder.Append("window.open('");
			builder.Append(HttpUtility.JavaScriptStringEncode(strURL));
			
			builder.Append("','");

			// aryParam is passed as window.open's second argument, the target window name.
			builder.Append(HttpUtility.JavaScriptStringEncode(aryParam));
			builder.Append("',");
			builder.Append("'height=");
			builder.Append(intHeight);
			builder.Append(",width=");
			builder.Append(intWidth);
			
			// The quotes close and reopen the features literal so the browser splices in its own
			// Settop and Setleft values.
			builder.Append(",top='+Settop+'");
			builder.Append(",left='+Setleft+'");
			
			builder.Append(",status=no,resizable=no,scrollbars=yes');");
			builder.Append("</script>"); 
			
			HttpContext.Current.Response.Write(builder);
		}
		/// <summary>
		/// 打开窗口
		/// </summary>
		/// <param name="url"></param>
		/// <param name="isFullScreen"></param>
		public static void OpenWebForm( string url , bool isFullScreen )
		{
			string sScript = "<Script language='JavaScript'>";
			if (isFullScreen)
			{
				sScript += "var iWidth = 0;";
				sScript += "var iHeight = 0;";
				// Full screen uses the available screen less 10 pixels of width and 50 of height,
				// placed at the top left.
				sScript += "iWidth=window.screen.availWidth-10;";
				sScript += "iHeight=window.screen.availHeight-50;";
				sScript += "var szFeatures ='width=' + iWidth + ',height=' + iHeight + ',top=0,left=0," +
					"location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no';";
                sScript += "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','',szFeatures);";
			}
			else
			{
				sScript += "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','',"+
					"'height=0,width=0,top=0,left=0,"+
					"location=no,menubar=no,resizable=yes,scrollbars=yes,status=yes,titlebar=no,toolbar=no,directories=no');";
			}
			sScript+="</Script>";
			HttpContext.Current.Response.Write(sScript);
		}
		/// <summary>
		/// 后退页面
		/// </summary>
		public static void Back()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("<script language='JavaScript'>");
			builder.Append("window.history.go(-1);");
			builder.Append("</script>"); 
			HttpContext.Current.Response.Write(builder);
		}
		/// <summary>
		/// 获得Request请求
		/// </summary>
		/// <param name="asName"></param>
		/// <returns></returns>
		public static string  GetRequestValue(string asName)
		{
			string strValue="";
				// Form values win over the query string; a value of only whitespace counts as
				// absent, yet a found value is returned untrimmed.
				if( HttpContext.Current.Request.Form.Get(asName)!=null &&  HttpContext.Current.Request.Form.Get(asName).Trim()!="")
				{
					return  HttpContext.Current.Request.Form.Get(asName) ;
				}
				else  if( HttpContext.Current.Request.QueryString.Get(asName)!=null &&  HttpContext.Current.Request.QueryString.Get(asName).Trim()!="")
				{
					return  HttpContext.Current.Request.QueryString.Get(asName) ;
				}
			return strValue;
		}


		/// <summary>
		///  将特殊字符转换为网页上的显示
		/// </summary>
		/// <param name="strSourValue"></param>
		/// <returns></returns>
		public static string ConvertToHTML(string strSourValue)
		{
			try
			{
				string strValue="";
				strValue=strSourValue;

				// No replacement inserts a character a later one changes, so the order is
				// harmless; ampersands stay unchanged.
				strValue=strValue.Replace("\"","&quot;");
				strValue=strValue.Replace("<","&lt;");
				strValue=strValue.Replace(">","&gt;");
				strValue=strValue.Replace("'","&#39;");	
				return strValue;
			}
			catch
			{
				// A null input makes Replace throw, so this returns the null.
				return strSourValue;
			}
		}
	}
}
