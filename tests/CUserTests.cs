using System;
using System.Data;
using Raldatia.DataWork.Base;
using Xunit;

public class CUserTests
{
	public CUserTests()
	{
		SysData s = new SysData();
		s.ExecuteSql("delete from DW_JiGouFenLei");
		s.ExecuteSql("delete from DW_RenYuanLieBiao");
		s.ExecuteSql("insert into DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng) values (1, 1, 100, 10, '总部'), (2, 1, 200, 20, '财务处'), (3, 1, 300, 30, '一组')");
		// 张三：二级单位下的人员，另有一条一级单位下的记录；李四：没有一级单位
		s.ExecuteSql("insert into DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng, MingChengBiaoTi, YiJiDanWeiBiaoShi, YiJiDanWeiJieDianBiaoShi, ErJiDanWeiBiaoShi, ErJiDanWeiJieDianBiaoShi, ZuBiaoShi, ZuJieDianBiaoShi, JieDianJiBie, ZhuGangWeiBiaoZhi) values " +
			"(4, 2, 1001, 501, '张三', '处长', 10, 100, 20, 200, 30, 300, 3, 1), (5, 3, 1002, 501, '张三', null, 10, 100, null, null, null, null, 2, null), (6, 2, 1003, 502, '李四', '科员', null, null, null, null, null, null, 1, 0)");
		s.ExecuteSql("insert into DW_RenYuanLieBiao values (501, '张三'), (502, '李四')");
	}

	[Fact]
	public void GetUserInfoFillsUserAndDeepestUnit()
	{
		CUser u = new CUser(1001);
		Assert.Equal("", u.GetUserInfo());
		Assert.Equal(501, u.BiaoShi);
		Assert.Equal("张三", u.MingCheng);
		Assert.Equal("处长", u.MingChengBiaoTi);
		Assert.Equal(3, u.JieDianJiBie);
		Assert.Equal(1, u.ZhuGangWeiBiaoZhi);
		Assert.Equal(-1, u.SanJiDanWeiBiaoShi);
		Assert.Equal("总部", u.YiJiDanWeiMingCheng);
		Assert.Equal("财务处", u.ErJiDanWeiMingCheng);
		Assert.Equal(20, u.DanWeiBiaoShi);
		Assert.Equal(200, u.DanWeiJieDianBiaoShi);
		Assert.Equal("财务处", u.DanWeiMingCheng);
		Assert.Equal("一组", u.ZuMingCheng);

		CUser second = new CUser(1002);
		Assert.Equal("", second.GetUserInfo());
		Assert.Equal("总部", second.DanWeiMingCheng);
		Assert.Equal(0, second.ZhuGangWeiBiaoZhi);

		// 没有一级单位的人员也有名称
		CUser noUnit = new CUser(1003);
		Assert.Equal("", noUnit.GetUserInfo());
		Assert.Equal("李四", noUnit.MingCheng);
		Assert.Equal("科员", noUnit.MingChengBiaoTi);
		Assert.Equal(-1, noUnit.DanWeiBiaoShi);
		Assert.Equal("", noUnit.DanWeiMingCheng);

		Assert.Equal("不是有效用户!", new CUser(100).GetUserInfo());
		Assert.Equal("不是有效用户!", new CUser(9999).GetUserInfo());
	}

	[Fact]
	public void GetUsersJoinsUnitNames()
	{
		DataTable dt = new CUser(1002).GetUsers().Tables[0];
		Assert.Equal(2, dt.Rows.Count);
		DataRow[] first = dt.Select("JieDianBiaoShi = 1001");
		Assert.Equal("总部财务处", first[0]["DanWei"]);
		Assert.Equal("一组", first[0]["ZuMingCheng"]);
		Assert.Equal("张三", first[0]["RenYuanMingCheng"]);
		Assert.Equal("总部", dt.Select("JieDianBiaoShi = 1002")[0]["DanWei"]);
		Assert.Single(new CUser(1003).GetUsers().Tables[0].Rows);
		Assert.Equal(999999999L, new CUser(1003).GetUsers().Tables[0].Rows[0]["YiJiDanWeiBiaoShi"]);
	}

	[Fact]
	public void HasOthersCountsTheRecordsOfOneIdentity()
	{
		bool has;
		Assert.Equal("", new CUser(1001).HasOthers(out has));
		Assert.True(has);
		Assert.Equal("", new CUser(1003).HasOthers(out has));
		Assert.False(has);
		Assert.Equal("没有为标识或节点标识赋值！", new CUser(-1).HasOthers(out has));
		Assert.False(has);
	}
}
