using System;
using System.Runtime.InteropServices;
namespace PRITATO.Base.AppDomain
{
	public class CMACAddress
	{
		[DllImport("Iphlpapi.dll",EntryPoint="SendARP")]
		private static extern int SendARP(int dest, int host, ref Int64 mac, ref int length );
		[DllImport("Ws2_32.dll",EntryPoint="inet_addr")]
		private static extern int inet_addr(string ip);
		public CMACAddress()
		{
		}

/// <summary>
/// 获取目标机器的Mac地址，本机返回“Localhost”，获取失败返回以“error:”开头的信息。
/// </summary>
/// <param name="ipAddress">目标机器的IP地址。</param>
/// <returns>目标机器的Mac地址。</returns>
		public static string GetMACAddress(string ipAddress)
		{
			try
			{
				int dest=inet_addr(ipAddress);
				int host=inet_addr("");
				Int64 mac=0;
				int len=6;
				// Passes 0 as the source address rather than the host value computed above. A
				// failed lookup returns its error code as an "error:" message.
				int ret=SendARP(dest, 0, ref mac, ref len );
				if(ret!=0)
				{
					return "error:SendARP "+ret;
				}
				string macAddress=mac.ToString("X");
				if(macAddress=="0")
				{
					return "Localhost";
				}
				// Left-pads to 12 hex digits, 6 bytes, so every byte pair can be sliced.
				while (macAddress.Length<12)
				{
					macAddress=macAddress.Insert(0,"0");
				}
				string macStr="";
				// SendARP fills the low bytes first, so on a little-endian machine the pairs are
				// read from the end of the hex string. Prepending each pair at the even offsets 0
				// to 10 puts the first byte first and places colons between the pairs.
				for(int i=0;i<11;i++)
				{
					if(0==(i%2))
					{
						if(i ==0) macStr=macStr.Insert(0,macAddress.Substring(i,2));
						else macStr=macStr.Insert(0,macAddress.Substring(i,2)+":");
					}
				}
				return macStr;
			}
			catch(Exception ex)
			{
				return "error:"+ex.Message;
			}
		}
	}
}
