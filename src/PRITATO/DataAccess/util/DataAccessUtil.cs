/*
 * Reads the provider name and connection strings from appSettings through the older
 * ConfigurationSettings API.
 */
using System;
using System.Configuration;

namespace PRITATO.DataAccess.util
{
	public class DataAccessUtil
	{
		/// <summary>
		/// 默认数据提供者，配置项DefaultProvider，未配置时为SqlServer
		/// </summary>
		public static string DefaultProvider
		{
			get
			{
				string sProvider = ConfigurationSettings.AppSettings["DefaultProvider"];
				// A missing key and an empty value both fall back to the SqlServer member's name.
				if (sProvider == null || sProvider == "") sProvider = DataProvider.SqlServer.ToString();
				return sProvider;
			}
		}

		/// <summary>
		/// 连接字符串，配置项名称为 服务器标识_数据提供者，如Fw_Systems_SqlServer
		/// </summary>
		public static string GetDataAccessConnectString(string provider, string serverId)
		{
			// The arguments come as provider then serverId, but the key puts serverId first, and a
			// key that is absent returns null.
			return ConfigurationSettings.AppSettings[serverId + "_" + provider];
		}
	}
}
