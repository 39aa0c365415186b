<%@ Page Language="C#" %>
<%@ Import Namespace="Raldatia.DataWork.Base" %>
<script runat="server">
	// 登录页：按节点标识查用户，成功后把身份存入PRITATO.Base.Web.Page读取的Session项
	string XiaoXi = "";

	protected void Page_Load(object sender, EventArgs e)
	{
		if (Request.HttpMethod != "POST") return;
		long JieDianBiaoShi;
		if (!long.TryParse(Request.Form["JieDianBiaoShi"], out JieDianBiaoShi))
		{
			XiaoXi = "请输入节点标识";
			return;
		}
		CUser user = new CUser(JieDianBiaoShi);
		XiaoXi = user.GetUserInfo();
		if (XiaoXi != "") return;
		Session["Cache:UserBiaoShi"] = user.BiaoShi.ToString();
		Session["Cache:UserJieDianBiaoShi"] = user.JieDianBiaoShi.ToString();
		Session["Cache:UserName"] = user.MingCheng;
		Session["Cache:UserTitle"] = user.MingChengBiaoTi;
		Session["Cache:UserDeptBiaoShi"] = user.DanWeiBiaoShi.ToString();
		Session["Cache:UserDeptName"] = user.DanWeiMingCheng;
		Response.Redirect("main.aspx");
	}
</script>
<html>
<head><meta charset="utf-8" /><title>登录</title></head>
<body>
	<form method="post" action="default.aspx">
		节点标识 <input name="JieDianBiaoShi" /> <input type="submit" value="登录" />
	</form>
	<p><%= Server.HtmlEncode(XiaoXi) %></p>
</body>
</html>
