<%@ Page Language="C#" Inherits="PRITATO.Base.Web.Page" %>
<%@ Import Namespace="System.Collections" %>
<script runat="server">
	// 测试页：每行输出 PRITATO.Base.Web.Page 的一项结果，名称=值
	void Line(string name, object value)
	{
		Response.Write(name + "=" + value + "\n");
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		Line("UserJieDianJiBie", UserJieDianJiBie);
		Line("UserMiJi", UserMiJi);
		Line("LoginType", LoginType);
		Line("UserStyle", UserStyle);
		Line("UserWebStyle", UserWebStyle);
		Line("isSysAdmin", isSysAdmin);
		foreach (string ku in new string[] { "Fw_Systems", "PRITATO_KaiFaPingTai", "PRITATO_GongZuoLiu", "PRITATO_XinXiMenHu", "QiTa", "" })
			Line("FuWuQi:" + ku, GetModuleFuWuQiBiaoShi(ku));
		if (Request.QueryString["right"] != null)
		{
			Hashtable set = new Hashtable();
			set["QuanXian"] = Request.QueryString["right"];
			SetModuleRight(Request.QueryString["ku"], set);
		}
		Hashtable right = GetModuleRight(Request.QueryString["ku"]);
		Line("Right", right == null ? "null" : right["QuanXian"]);
		Line("zhi", GetRequestValue("zhi"));
		Line("Base64", EnCodeUTF8Text("中文"));
		Line("UTF8", DecodeUTF8Text(EnCodeUTF8Text("中文")));
		Line("Bad", DecodeUTF8Text("不是Base64"));
	}
</script>
