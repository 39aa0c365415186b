/*
 * xUnit tests of the base helpers: settings looked up by the server identifier, error and debug
 * logs, file reads and writes with and without encoding, dated document folders, licence checks,
 * the MAC lookup, the keyed collection and the user's unit levels. Several tests change static
 * state or files under the CeShi folder and then restore or delete them, so they depend on the
 * test configuration and on running one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using PRITATO.Base.AppDomain;
using PRITATO.Base.Collection;
using PRITATO.Base.Config;
using PRITATO.Base.Files;
using PRITATO.Base.Licence;
using PRITATO.Base.Log;
using PRITATO.Base.User;
using Xunit;

#pragma warning disable 618
public class BaseTests
{
	[Fact]
	public void AppConfigReadsSettingsOfTheServer()
	{
		Assert.Equal(@"CeShi\Doc", CAppConfig.GetDocRootPath());
		Assert.Equal(@"CeShi\Log\", CAppConfig.DebugLogPath());
		Assert.True(CAppConfig.IsWriteDebugLog());
		// Changing CAppConfig.FuWuQiBiaoShi makes every lookup read the settings of that other
		// server; the finally block restores "Fw_Systems" so later tests see the default settings.
		CAppConfig.FuWuQiBiaoShi = "Other";
		try
		{
			Assert.Equal("", CAppConfig.GetDocRootPath());
			Assert.Equal(@"C:\KaiFaPingTai", CAppConfig.DebugLogPath());
			Assert.False(CAppConfig.IsWriteDebugLog());
			// An identifier that has no settings at all also gives false.
			CAppConfig.FuWuQiBiaoShi = "None";
			Assert.False(CAppConfig.IsWriteDebugLog());
		}
		finally
		{
			CAppConfig.FuWuQiBiaoShi = "Fw_Systems";
		}
	}

	[Fact]
	public void ErrInfoAppendsLogsAndReplacesDebugInfo()
	{
		Directory.CreateDirectory("CeShi/Log");
		// Deleting the log first lets the pattern anchor at both ends: each WriteLog call appends
		// one time-stamped block that ends with a blank line.
		File.Delete("CeShi/Log/PRITATO_KaiFaPingTai.log");
		CErrInfo err = new CErrInfo();
		err.ErrSource = "源一";
		err.ErrMessage = "消息一";
		err.WriteLog();
		err.ErrSource = "源二";
		err.ErrMessage = "消息二";
		err.WriteLog();
		Assert.Matches(@"^时间：\d{4}-\d\d-\d\d \d\d:\d\d:\d\d    错误源：源一\r\n信息：消息一\r\n\r\n时间：[-\d :]{19}    错误源：源二\r\n信息：消息二\r\n\r\n$",
			File.ReadAllText("CeShi/Log/PRITATO_KaiFaPingTai.log"));

		// WriteDebugInfo replaces the file's content instead of appending, so after a long and
		// then a short message only the short one remains.
		CErrInfo.WriteDebugInfo("abcdefgh");
		CErrInfo.WriteDebugInfo("调试");
		Assert.Equal("调试", File.ReadAllText("CeShi/Log/KaiFaPingTai.log"));
	}

	[Fact]
	public void FileAccessWritersAndReadersRoundTrip()
	{
		Directory.CreateDirectory("CeShi/Files");
		string name = @"CeShi\Files\a.txt";
		byte[] bytes;
		string text;
		// The second value is shorter, so each pass also checks that a write truncates the file
		// and leaves no bytes of the earlier, longer value.
		foreach (string data in new string[] { "abcdefgh文字", "短" })
		{
			// An empty string means success; a failure returns a message instead of throwing.
			Assert.Equal("", CFileAccess.WriteFile(name, Encoding.UTF8.GetBytes(data)));
			Assert.Equal("", CFileAccess.ReadFile(name, out bytes));
			Assert.Equal(data, Encoding.UTF8.GetString(bytes));
			CFileAccess.WriteFile(name, data);
			Assert.Equal("", CFileAccess.ReadFile(name, out text));
			Assert.Equal(data, text);
			CFileAccess.WriteFile_UTF8(name, data);
			CFileAccess.ReadFile(name, out bytes);
			Assert.Equal(data, Encoding.UTF8.GetString(bytes));
			// The same third argument must be given to the encoding write and the decoding read
			// for the text to come back unchanged.
			CFileAccess.WriteFileEncode(name, data, "1");
			Assert.Equal("", CFileAccess.ReadFileDecode(name, out text, "1"));
			Assert.Equal(data, text);
			CFileAccess.WriteFileEncode(name, Encoding.UTF8.GetBytes(data), "1");
			CFileAccess.ReadFileDecode(name, out bytes, "1");
			Assert.Equal(data, Encoding.UTF8.GetString(bytes));
		}
		Assert.Equal("请指定路径和文件名", CFileAccess.WriteFile("", "x"));
		Assert.Equal("请指定路径和文件名", CFileAccess.ReadFile("", out text));
		// A missing file also gives a message rather than an exception.
		Assert.NotEqual("", CFileAccess.ReadFile(@"CeShi\Files\none.txt", out text));

		// GetContent and GetText undo each other; GetText ignores the embedded space and gives an
		// empty string for input that is not Base64.
		Assert.Equal("5paH5a2X", CFileAccess.GetContent("文字"));
		Assert.Equal("文字", CFileAccess.GetText("5pa H5a2X"));
		Assert.Equal("", CFileAccess.GetText("不是Base64"));
	}

	[Fact]
	public void WriteFileFromZWFilesByType()
	{
		// The month is a folder under the year folder, with no zero padding, so a single-digit
		// month is named 3 and not 03.
		string month = Path.Combine(DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString());
		string[] folders = { "File", "Case", "Que" };
		// Types 1 to 3 pick the File, Case and Que folders under CeShi/KM.
		for (int type = 1; type <= 3; type++)
		{
			string file = Path.Combine("CeShi", "KM", folders[type - 1], "Doc", month, "zw.txt");
			File.Delete(file);
			// Writing a longer text first proves that the second write replaces it; the check
			// reads the file with Encoding.Default, so the writer must produce the same bytes.
			CFileAccess.WriteFileFromZW("zw.txt", "longer text", type);
			Assert.Equal("", CFileAccess.WriteFileFromZW("zw.txt", "正文" + type, type));
			Assert.Equal("正文" + type, File.ReadAllText(file, Encoding.Default));
		}
		Assert.Equal("请指定文件名", CFileAccess.WriteFileFromZW("", "x", 1));
		// 没有配置文件的应用程序域中没有KM_DocPath
		AppDomain noConfig = AppDomain.CreateDomain("NoConfig", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = "none.config" });
		// The lambda runs inside the domain whose configuration file does not exist, so its result
		// is passed back through SetData and GetData.
		noConfig.DoCallBack(() => AppDomain.CurrentDomain.SetData("r", CFileAccess.WriteFileFromZW("zw.txt", "x", 1)));
		Assert.Equal("请指定路径", noConfig.GetData("r"));
		AppDomain.Unload(noConfig);
	}

	[Fact]
	public void CheckAndCreateFolderMakesTheDatedFolder()
	{
		string folder;
		Assert.Equal("", CFileAccess.CheckAndCreateFolder("Fw_Systems", "YeWu", "Doc", out folder));
		// Here year and month are joined with no separator, and the returned path ends with a
		// backslash.
		string month = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString();
		Assert.Equal(@"CeShi\Doc\Fw_Systems\YeWu\Doc\" + month + @"\", folder);
		Assert.True(Directory.Exists(Path.Combine("CeShi", "Doc", "Fw_Systems", "YeWu", "Doc", month)));
		// Any empty part is refused, and the out value is cleared.
		Assert.Equal("参数不全，不能创建路径", CFileAccess.CheckAndCreateFolder("Fw_Systems", "", "Doc", out folder));
		Assert.Equal("", folder);
	}

	[Fact]
	public void LicenceCheckRefusesWithoutAMatchingLicence()
	{
		string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Licence");
		string file = Path.Combine(dir, "Jaltero.licence");
		// With the file deleted, the missing-licence branch is taken; HasCheckLicence records that
		// a check ran even though it failed.
		File.Delete(file);
		bool ispass = true;
		CProductLicence licence = new CProductLicence();
		Assert.EndsWith("产品许可证书不存在,请写管理员联系!", licence.CheckLicence());
		Assert.True(licence.HasCheckLicence);
		Assert.EndsWith("产品许可证书不存在,请写管理员联系!", new CProductLicence().LogonCheckLicence(ref ispass));
		Assert.False(ispass);

		Directory.CreateDirectory(dir);
		// A licence that does not match this machine gets past the existence check and fails on
		// the IP instead; the finally block removes it so other runs start without it.
		File.WriteAllText(file, "<Root><Info>0011</Info><Licence>2233</Licence></Root>");
		try
		{
			ispass = true;
			Assert.EndsWith("产品许可证书许可IP不正确,请与管理员联系!", new CProductLicence().CheckLicence());
			Assert.EndsWith("产品许可证书许可IP不正确,请与管理员联系!", new CProductLicence().LogonCheckLicence(ref ispass));
			Assert.False(ispass);
		}
		finally
		{
			File.Delete(file);
		}
	}

	static void Ip(string args)
	{
		// Runs the Linux ip tool directly, so the test needs Linux and rights to change network
		// devices; any non-zero exit code fails the test.
		Process p = Process.Start(new ProcessStartInfo("ip", args) { UseShellExecute = false });
		p.WaitForExit();
		Assert.Equal(0, p.ExitCode);
	}

	[Fact]
	public void MACAddressComesFromTheNeighbourTable()
	{
		// A veth pair gives a device on which a permanent neighbour entry can be added.
		// GetMACAddress must return that entry's hardware address, and a string starting with
		// "error:" for an address that has no entry.
		Ip("link add tv0 type veth peer name tv1");
		try
		{
			Ip("link set tv0 up");
			Ip("neigh add 127.0.0.9 lladdr 02:11:22:33:44:55 dev tv0 nud permanent");
			Assert.Equal("02:11:22:33:44:55", CMACAddress.GetMACAddress("127.0.0.9"));
			Assert.StartsWith("error:", CMACAddress.GetMACAddress("127.0.0.10"));
		}
		finally
		{
			// Deleting one end of a veth pair also removes its peer.
			Ip("link del tv0");
		}
	}

	[Fact]
	public void ColsKeepsObjectsByKey()
	{
		Cols cols = new Cols();
		cols.Add("Yi", 1);
		cols.Add("Er", 2);
		cols.Add("YI", 3);
		cols.Add("San", 4);
		// Key lookup ignores case and returns the first match, but Add keeps "YI" as its own
		// entry. After removing Er and then position 0, the list is YI, San, so position 1 gives
		// 4.
		Assert.Equal(1, cols.Item("yi"));
		Assert.Equal(2, cols.Item(1));
		Assert.Null(cols.Item("Si"));
		cols.Remove("ER");
		Assert.Null(cols.Item("Er"));
		cols.Remove(0);
		Assert.Equal(4, cols.Item(1));
		cols.Clear();
		Assert.Equal(0, cols.Count);
	}

	[Fact]
	public void UserObjectGivesTheDeepestUnit()
	{
		CUserObject user = new CUserObject();
		// The Last values follow the deepest level that has been set, even when the levels in
		// between were never set.
		user.YiJiDanWeiBiaoShi = 1;
		user.YiJiDanWeiJieDianBiaoShi = 10;
		Assert.Equal(1, user.LastDanWeiBiaoShi);
		Assert.Equal(10, user.LastDanWeiJieDianBiaoShi);
		user.SanJiDanWeiBiaoShi = 3;
		user.SanJiDanWeiJieDianBiaoShi = 30;
		Assert.Equal(3, user.LastDanWeiBiaoShi);
		Assert.Equal(30, user.LastDanWeiJieDianBiaoShi);
		user.LiuJiDanWeiBiaoShi = 6;
		user.LiuJiDanWeiJieDianBiaoShi = 60;
		Assert.Equal(6, user.LastDanWeiBiaoShi);
		Assert.Equal(60, user.LastDanWeiJieDianBiaoShi);
	}
}
