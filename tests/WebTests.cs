/*
 * Drives the example site over HTTP on the local machine. Each test gets its own client, and the
 * client's cookie container keeps the session from sign-in onward. Redirects are not followed, so
 * 302 status codes and Location headers can be asserted. Helpers post one form field, fetch
 * trimmed text and turn key=value lines from test pages into a dictionary. The tests cover sign-in
 * redirection, the Page values and session-held rights reported by ye.aspx, and the script and
 * HTML text WebMsg writes through msg.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

// 通过示例网站（example/start，测试页在 tests/web，挂在 /ceshi/ 下）测试 Page 和 WebMsg
public class WebTests
{
	/// <summary>
	/// Without the cookie container the session would be lost between requests, and every page
	/// after SignIn would redirect to default.aspx again.
	/// </summary>
	HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
		{ BaseAddress = new Uri("http://127.0.0.1:8080/") };

	HttpResponseMessage Post(string url, string name, string value)
	{
		return client.PostAsync(url, new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>(name, value) })).Result;
	}

	string Get(string url)
	{
		return client.GetStringAsync(url).Result.Trim();
	}

	string Text(HttpResponseMessage response)
	{
		return response.Content.ReadAsStringAsync().Result.Trim();
	}

	Dictionary<string, string> Lines(string body)
	{
		// Splits at the first '=', so values may contain '=' and lines without one are dropped; a
		// repeated key would make ToDictionary throw.
		return body.Split('\n').Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
	}

	void SignIn()
	{
		// A redirect to /main.aspx is the only signal of a successful sign-in, since
		// AllowAutoRedirect is off.
		Assert.Equal("/main.aspx", Post("default.aspx", "JieDianBiaoShi", "1001").Headers.Location.OriginalString);
	}

	[Fact]
	public void StrangerIsSentToSignInAndUserIsShown()
	{
		HttpResponseMessage stranger = client.GetAsync("main.aspx").Result;
		Assert.Equal(HttpStatusCode.Found, stranger.StatusCode);
		Assert.Equal("/default.aspx", stranger.Headers.Location.OriginalString);
		// An unknown node gets the same message CUser.GetUserInfo returns, and an empty field gets
		// a prompt instead.
		Assert.Contains("不是有效用户!", Text(Post("default.aspx", "JieDianBiaoShi", "77")));
		Assert.Contains("请输入节点标识", Text(Post("default.aspx", "JieDianBiaoShi", "")));

		SignIn();
		string main = Get("main.aspx");
		Assert.Contains("用户：示例用户", main);
		Assert.Contains("单位：示例单位", main);
		Assert.StartsWith("<Script language='JavaScript'>alert('你好\\u0027');</Script>", Text(Post("main.aspx", "XiaoXi", "你好'")));
	}

	[Fact]
	public void PageRules()
	{
		SignIn();
		Dictionary<string, string> r = Lines(Get("ceshi/ye.aspx?ku=PRITATO_GongZuoLiu&right=A"));
		Assert.Equal("1700", r["UserJieDianJiBie"]);
		Assert.Equal("-1", r["UserMiJi"]);
		Assert.Equal("1", r["LoginType"]);
		Assert.Equal("/styles/style1", r["UserStyle"]);
		Assert.Equal("/styles/style1", r["UserWebStyle"]);
		Assert.Equal("False", r["isSysAdmin"]);
		foreach (string ku in new[] { "Fw_Systems", "PRITATO_KaiFaPingTai", "PRITATO_GongZuoLiu", "PRITATO_XinXiMenHu" })
			Assert.Equal(ku, r["FuWuQi:" + ku]);
		Assert.Equal("", r["FuWuQi:QiTa"]);
		Assert.Equal("Fw_Systems", r["FuWuQi:"]);
		Assert.Equal("A", r["Right"]);
		Assert.Equal("5Lit5paH", r["Base64"]);
		Assert.Equal("中文", r["UTF8"]);
		Assert.Equal("", r["Bad"]);

		// 权限按业务库保存在Session中，空业务库即Fw_Systems
		Assert.Equal("null", Lines(Get("ceshi/ye.aspx?ku=PRITATO_XinXiMenHu"))["Right"]);
		// The A stored by the first request for this database is still there, while
		// PRITATO_XinXiMenHu, never given a right, reports null.
		Assert.Equal("A", Lines(Get("ceshi/ye.aspx?ku=PRITATO_GongZuoLiu"))["Right"]);
		Get("ceshi/ye.aspx?ku=&right=B");
		Assert.Equal("B", Lines(Get("ceshi/ye.aspx?ku=Fw_Systems"))["Right"]);

		// A non-empty posted field wins over the query string, and an empty one falls back to the
		// query value q.
		Assert.Equal("f", Lines(Text(Post("ceshi/ye.aspx?zhi=q", "zhi", "f")))["zhi"]);
		Assert.Equal("q", Lines(Text(Post("ceshi/ye.aspx?zhi=q", "zhi", "")))["zhi"]);
	}

	[Fact]
	public void WebMsgWritesScript()
	{
		string alert = Get("ceshi/msg.aspx?do=Alert&s=" + Uri.EscapeDataString("它's</script>"));
		Assert.Equal("<Script language='JavaScript'>alert('它\\u0027s\\u003c/script\\u003e');</Script>", alert);

		// Codes 7 and 1 both map to 630 by 440, and code 2 maps to 600 by 400.
		Assert.Contains("var objh = 630;var objw = 440;", Get("ceshi/msg.aspx?do=openDialog&s=7"));
		Assert.Contains("'height=630,width=440,", Get("ceshi/msg.aspx?do=openDialog&s=1"));
		Assert.Contains("'height=600,width=400,", Get("ceshi/msg.aspx?do=openDialog&s=2"));

		// Code 1 sizes the window from the available screen, and code 0 writes zero height, width
		// and position with no screen lookup.
		string full = Get("ceshi/msg.aspx?do=OpenWebForm&s=1");
		Assert.Contains("iWidth=window.screen.availWidth-10;", full);
		Assert.Contains("window.open('/b.aspx','',szFeatures);", full);
		string plain = Get("ceshi/msg.aspx?do=OpenWebForm&s=0");
		Assert.DoesNotContain("availWidth", plain);
		Assert.Contains("'height=0,width=0,top=0,left=0,", plain);

		Assert.Equal("<script language='JavaScript'>window.history.go(-1);</script>", Get("ceshi/msg.aspx?do=Back"));

		// A posted value keeps its spaces, a whitespace-only one falls back to the query value,
		// and with neither the result is empty inside the brackets.
		Assert.Equal("[ f ]", Text(Post("ceshi/msg.aspx?do=GetRequestValue&zhi=q", "zhi", " f ")));
		Assert.Equal("[q]", Text(Post("ceshi/msg.aspx?do=GetRequestValue&zhi=q", "zhi", "  ")));
		Assert.Equal("[]", Get("ceshi/msg.aspx?do=GetRequestValue"));

		// The quote, apostrophe and angle brackets are encoded, but the existing &amp; stays as it
		// is rather than becoming &amp;amp;.
		Assert.Equal("&quot;a&#39; &lt; b &gt;&amp;", Get("ceshi/msg.aspx?do=ConvertToHTML&s=" + Uri.EscapeDataString("\"a' < b >&amp;")));
		// With no s parameter the page prints null.
		Assert.Equal("null", Get("ceshi/msg.aspx?do=ConvertToHTML"));
	}
}
