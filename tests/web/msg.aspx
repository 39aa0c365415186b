<%@ Page Language="C#" %>
<%@ Import Namespace="PRITATO.Base.Web" %>
<script runat="server">
	// 测试页：按 do 调用 WebMsg 的一个方法，参数为 s
	protected void Page_Load(object sender, EventArgs e)
	{
		string s = Request.QueryString["s"];
		switch (Request.QueryString["do"])
		{
			case "Alert": WebMsg.Alert(s); break;
			case "openDialog": WebMsg.openDialog("/a.aspx", 400, 600, "p", int.Parse(s)); break;
			case "OpenWebForm": WebMsg.OpenWebForm("/b.aspx", s == "1"); break;
			case "Back": WebMsg.Back(); break;
			case "GetRequestValue": Response.Write("[" + WebMsg.GetRequestValue("zhi") + "]"); break;
			case "ConvertToHTML": Response.Write(WebMsg.ConvertToHTML(s) ?? "null"); break;
		}
	}
</script>
