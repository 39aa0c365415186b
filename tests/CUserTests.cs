/*
 * Checks CUser against a live database seeded through SysData. The setup replaces every row whose
 * identifier is above 9000 with three units and three person records, two of which share identity
 * 9501. The tests then look people up by node identifier (JieDianBiaoShi) and check GetUserInfo,
 * GetUsers and HasOthers. An empty string returned from these calls means success, and any other
 * text is an error message.
 */
using System;
using System.Data;
using Raldatia.DataWork.Base;
using Xunit;

public class CUserTests
{
	// 测试数据用9000以上的标识，不动示例数据
	public CUserTests()
	{
		// xUnit builds a new instance for each test, so these deletes and inserts run before every
		// test and each test sees the same rows.
		SysData s = new SysData();
		s.ExecuteSql("delete from DW_JiGouFenLei where HangBiaoShi > 9000");
		s.ExecuteSql("delete from DW_RenYuanLieBiao where BiaoShi > 9000");
		// Units 9010 总部, 9020 财务处 and 9030 一组 have nodes 9100, 9200 and 9300, which the person
		// rows below refer to.
		s.ExecuteSql("insert into DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng) values (9001, 1, 9100, 9010, '总部'), (9002, 1, 9200, 9020, '财务处'), (9003, 1, 9300, 9030, '一组')");
		// 张三：二级单位下的人员，另有一条一级单位下的记录；李四：没有一级单位
		s.ExecuteSql("insert into DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng, MingChengBiaoTi, YiJiDanWeiBiaoShi, YiJiDanWeiJieDianBiaoShi, ErJiDanWeiBiaoShi, ErJiDanWeiJieDianBiaoShi, ZuBiaoShi, ZuJieDianBiaoShi, JieDianJiBie, ZhuGangWeiBiaoZhi) values " +
			"(9004, 2, 9901, 9501, '张三', '处长', 9010, 9100, 9020, 9200, 9030, 9300, 3, 1), (9005, 3, 9902, 9501, '张三', null, 9010, 9100, null, null, null, null, 2, null), (9006, 2, 9903, 9502, '李四', '科员', null, null, null, null, null, null, 1, 0)");
		// Maps identities to names; GetUsers is expected to read RenYuanMingCheng from here.
		s.ExecuteSql("insert into DW_RenYuanLieBiao values (9501, '张三'), (9502, '李四')");
	}

	[Fact]
	public void GetUserInfoFillsUserAndDeepestUnit()
	{
		CUser u = new CUser(9901);
		Assert.Equal("", u.GetUserInfo());
		Assert.Equal(9501, u.BiaoShi);
		Assert.Equal("张三", u.MingCheng);
		Assert.Equal("处长", u.MingChengBiaoTi);
		Assert.Equal(3, u.JieDianJiBie);
		Assert.Equal(1, u.ZhuGangWeiBiaoZhi);
		// No third-level unit was inserted, so the expected -1 marks an absent identifier.
		Assert.Equal(-1, u.SanJiDanWeiBiaoShi);
		Assert.Equal("总部", u.YiJiDanWeiMingCheng);
		Assert.Equal("财务处", u.ErJiDanWeiMingCheng);
		// Both unit levels are set, so the deepest one, second level 9020 with node 9200, becomes
		// DanWei instead of 9010.
		Assert.Equal(9020, u.DanWeiBiaoShi);
		Assert.Equal(9200, u.DanWeiJieDianBiaoShi);
		Assert.Equal("财务处", u.DanWeiMingCheng);
		Assert.Equal("一组", u.ZuMingCheng);

		// Node 9902 only has a first-level unit, so DanWei falls back to 总部, and its null
		// ZhuGangWeiBiaoZhi is expected to read as 0.
		CUser second = new CUser(9902);
		Assert.Equal("", second.GetUserInfo());
		Assert.Equal("总部", second.DanWeiMingCheng);
		Assert.Equal(0, second.ZhuGangWeiBiaoZhi);

		// 没有一级单位的人员也有名称
		CUser noUnit = new CUser(9903);
		Assert.Equal("", noUnit.GetUserInfo());
		Assert.Equal("李四", noUnit.MingCheng);
		Assert.Equal("科员", noUnit.MingChengBiaoTi);
		// With no unit at all, the identifier is -1 and the name is empty, yet the person's own
		// name still loads.
		Assert.Equal(-1, noUnit.DanWeiBiaoShi);
		Assert.Equal("", noUnit.DanWeiMingCheng);

		// Node 9100 belongs to a unit row (JiLuLeiXing 1), not a person, and gets the same
		// rejection as the absent node 99999.
		Assert.Equal("不是有效用户!", new CUser(9100).GetUserInfo());
		Assert.Equal("不是有效用户!", new CUser(99999).GetUserInfo());
	}

	[Fact]
	public void GetUsersJoinsUnitNames()
	{
		// Starting from node 9902 returns both records of identity 9501, and DanWei joins the
		// first- and second-level names, as in 总部 + 财务处 → 总部财务处.
		DataTable dt = new CUser(9902).GetUsers().Tables[0];
		Assert.Equal(2, dt.Rows.Count);
		DataRow[] first = dt.Select("JieDianBiaoShi = 9901");
		Assert.Equal("总部财务处", first[0]["DanWei"]);
		Assert.Equal("一组", first[0]["ZuMingCheng"]);
		Assert.Equal("张三", first[0]["RenYuanMingCheng"]);
		Assert.Equal("总部", dt.Select("JieDianBiaoShi = 9902")[0]["DanWei"]);
		Assert.Single(new CUser(9903).GetUsers().Tables[0].Rows);
		// A missing first-level unit is expected as the long value 999999999, not DBNull.
		Assert.Equal(999999999L, new CUser(9903).GetUsers().Tables[0].Rows[0]["YiJiDanWeiBiaoShi"]);
	}

	[Fact]
	public void HasOthersCountsTheRecordsOfOneIdentity()
	{
		bool has;
		// Identity 9501 has two records, so has is true; 9502 has one, and -1 yields an error
		// message and false.
		Assert.Equal("", new CUser(9901).HasOthers(out has));
		Assert.True(has);
		Assert.Equal("", new CUser(9903).HasOthers(out has));
		Assert.False(has);
		Assert.Equal("没有为标识或节点标识赋值！", new CUser(-1).HasOthers(out has));
		Assert.False(has);
	}
}
