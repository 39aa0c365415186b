-- 示例数据：一个单位，一个用户（节点标识1001）
insert into dbo.DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng) values (1, 1, 100, 10, '示例单位');
insert into dbo.DW_JiGouFenLei (HangBiaoShi, JiLuLeiXing, JieDianBiaoShi, BiaoShi, MingCheng, MingChengBiaoTi, YiJiDanWeiBiaoShi, YiJiDanWeiJieDianBiaoShi, JieDianJiBie)
	values (2, 2, 1001, 501, '示例用户', '科员', 10, 100, 2);
insert into dbo.DW_RenYuanLieBiao (BiaoShi, RenYuanMingCheng) values (501, '示例用户');
