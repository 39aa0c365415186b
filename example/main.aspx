<%@ Page Language="C#" Inherits="PRITATO.Base.Web.Page" %>
<%@ Import Namespace="PRITATO.Base.Web" %>
<script runat="server">
	// 主页：PRITATO.Base.Web.Page 先检查登录；收到消息时用 WebMsg.Alert 回显
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		if (GetRequestValue("XiaoXi") != "") WebMsg.Alert(GetRequestValue("XiaoXi"));
	}
</script>
<html>
<head><meta charset="utf-8" /><title>主页</title></head>
<body>
	<p>用户：<%= Server.HtmlEncode(UserName) %></p>
	<p>单位：<%= Server.HtmlEncode(UserDeptName) %></p>
	<form method="post" action="main.aspx">
		<input name="XiaoXi" /> <input type="submit" value="发送" />
	</form>
</body>
</html>
