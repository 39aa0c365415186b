/*
 * Reads application settings whose keys all begin with the FuWuQiBiaoShi prefix, giving a fallback
 * when a key is missing: an empty document root, false for the debug-log switch, and a fixed log
 * directory.
 */
using System;
using System.Configuration;

namespace PRITATO.Base.Config
{
	public class CAppConfig
	{
		#region 文件路径配置
		/// <summary>
		/// 服务器标识，作为配置项名称的前缀
		/// </summary>
		public static string FuWuQiBiaoShi = "Fw_Systems";
		#endregion

		public CAppConfig()
		{
		}

		public static string GetDocRootPath() 
		{
			string sVirPath = "";
			sVirPath = ConfigurationSettings.AppSettings[FuWuQiBiaoShi + "_DocPath"];
			if (sVirPath == null) sVirPath = "";
			return sVirPath;
		}
		/// <summary>
		/// 是否写调试日志
		/// </summary>
		/// <returns></returns>
		public static bool IsWriteDebugLog()
		{
			string strIsWrite="";
			strIsWrite=ConfigurationSettings.AppSettings[FuWuQiBiaoShi + "_IsWriteDebugLog"];

			try
			{
				// Convert.ToBoolean gives false for a missing (null) setting and accepts "true" or
				// "false" in any case; other text throws and is caught as false.
				return Convert.ToBoolean(strIsWrite);
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 调试日志路径
		/// </summary>
		/// <returns></returns>
		public static string DebugLogPath() 
		{
			string sVirPath = "";
			sVirPath = ConfigurationSettings.AppSettings[FuWuQiBiaoShi + "_LogPath"];
			if (sVirPath == null) sVirPath = @"C:\KaiFaPingTai";
			return sVirPath;
		}
	}
}
