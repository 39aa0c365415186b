/*
 * Holds an error's code, source, message and attached object, and writes text to log files in the
 * directory from CAppConfig.DebugLogPath. The static WriteDebugInfo overwrites one file with the
 * given text, while WriteLog appends a timestamped entry with source and message to another. Both
 * create the directory and an empty file first when missing.
 */
using System;
using System.Data;
using System.Text;
using PRITATO.Base.Config;

using System.IO;

namespace PRITATO.Base.Log
{
	/// <summary>
	/// CErrInfo 封装一个错误信息对象
	/// </summary>
	public class CErrInfo
	{
		#region 变量
		private string _ErrCode="";
		private string _ErrSource="";
		private string _ErrMessage="";
		private object _ErrObj=null;
		#endregion
		#region 属性

		public string ErrMessage
		{
			get{return _ErrMessage;}
			set{_ErrMessage=value;}
		}

		public string ErrSource
		{
			get{return _ErrSource;}
			set{_ErrSource=value;}
		}
	
		public string ErrCode
		{
			get{return _ErrCode;}
			set{_ErrCode=value;}
		}

		public object ErrObj 
		{
			get{return this._ErrObj;}
			set{_ErrObj=value;}
		}
		#endregion
		
		#region 方法
		/// <summary>
		/// 初始化CErrInfo实例的一个新实例
		/// </summary>
		public CErrInfo()
		{
			
		}

		public static void WriteDebugInfo(string asDebugInfo)
		{
			string DebugLogPath =  CAppConfig.DebugLogPath();

			// Trailing backslashes are trimmed so that adding the file name with one backslash
			// does not double it.
			string strLogDir = DebugLogPath.TrimEnd(new char[]{'\\'});

			
			if (!Directory.Exists(strLogDir)) Directory.CreateDirectory(strLogDir);
			string strLogFile = strLogDir + @"\KaiFaPingTai.log";
			if (!File.Exists(strLogFile))
			{
				using (FileStream outFile = File.Create(strLogFile))
				{
				}
			}
			// Create replaces the file, so it holds only the latest debug text.
			using (FileStream outFile = File.Open(strLogFile, FileMode.Create))//以可写方式打开文件 
			{
				// Passing true to UTF8Encoding only affects GetPreamble; GetBytes adds no byte
				// order mark.
				byte[] byteArray=new UTF8Encoding(true).GetBytes(asDebugInfo);
				outFile.Write(byteArray, 0, byteArray.Length);//将调试信息写入文件 
			}
		}
		/// <summary>
		/// 写日志
		/// </summary>
		public void WriteLog()
		{
			string DebugLogPath =  CAppConfig.DebugLogPath();
			string strLogDir = DebugLogPath.TrimEnd(new char[]{'\\'});

			if (!Directory.Exists(strLogDir)) Directory.CreateDirectory(strLogDir);
			string strLogFile = strLogDir + @"\PRITATO_KaiFaPingTai.log";
			if (!File.Exists(strLogFile))
			{
				using (FileStream outFile = File.Create(strLogFile))
				{
				}
			}
			using (FileStream outFile = File.Open(strLogFile, FileMode.Append))//以追加方式打开文件 
			{
				string sDebugInfo="";

				// Each entry is a time and source line, a message line and a blank line; ErrCode
				// and ErrObj are not written.
				sDebugInfo="时间："+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"    错误源："+_ErrSource+"\r\n";
				sDebugInfo += "信息：" + _ErrMessage + "\r\n\r\n";
				byte[] byteArray=new UTF8Encoding(true).GetBytes(sDebugInfo);
				outFile.Write(byteArray, 0, byteArray.Length);//将调试信息写入日志文件 
			}			
		}
		#endregion
	}
}
