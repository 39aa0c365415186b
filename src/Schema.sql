-- 数据库结构（SQL Server 与替身通用）

-- 表的流水号：每个表、字段一行，LiuShuiHao为已分配到的最大号
create table dbo.G_BiaoLiuShuiHao (
	HangBiaoShi int not null primary key,
	BiaoMing varchar(100) not null,
	ZiDuanMing varchar(100) not null,
	LiuShuiHao int not null
);

-- 机构分类：单位、人员节点（JiLuLeiXing 2、3为人员）
create table dbo.DW_JiGouFenLei (
	HangBiaoShi int not null primary key,
	JiLuLeiXing int,
	JieDianBiaoShi bigint,
	BiaoShi bigint,
	MingCheng varchar(100),
	MingChengBiaoTi varchar(100),
	CiXu int,
	YiJiDanWeiBiaoShi bigint,
	ErJiDanWeiBiaoShi bigint,
	SanJiDanWeiBiaoShi bigint,
	SiJiDanWeiBiaoShi bigint,
	WuJiDanWeiBiaoShi bigint,
	LiuJiDanWeiBiaoShi bigint,
	ZuBiaoShi bigint,
	YiJiDanWeiJieDianBiaoShi bigint,
	ErJiDanWeiJieDianBiaoShi bigint,
	SanJiDanWeiJieDianBiaoShi bigint,
	SiJiDanWeiJieDianBiaoShi bigint,
	WuJiDanWeiJieDianBiaoShi bigint,
	LiuJiDanWeiJieDianBiaoShi bigint,
	ZuJieDianBiaoShi bigint,
	JieDianJiBie int,
	JieDianZhuangTai int,
	XianShi int,
	ZaiLiZhiZhuangTai int,
	BeiYongZiFu varchar(100),
	BeiYongZi varchar(100),
	BanBenHao int,
	YuanXiTongDaiMa varchar(50),
	DanWeiDuiZhaoMa varchar(50),
	JianCheng varchar(50),
	DanHanHao varchar(50),
	DaZongHao varchar(50),
	LiJuanBiaoShi bigint,
	XFDanWeiMa varchar(50),
	YeWuRenYuan bigint,
	WenJianGuiDaiMa varchar(50),
	XianShiQuanXian int,
	LianJieDiZhi varchar(200),
	MuBiaoYeMian1 varchar(200),
	XianShiZhuYe1 int,
	JieDianBiaoShi1 bigint,
	JieDianBiaoShi2 bigint,
	JieDianBiaoShi3 bigint,
	MingCheng1 varchar(100),
	MingCheng2 varchar(100),
	MingCheng3 varchar(100),
	IsLingDao1 int,
	IsLingDao2 int,
	IsLingDao3 int,
	WaiDanWeiXianShi int,
	ZhiWu varchar(50),
	ZhuangTai int,
	ZhuGangWeiBiaoZhi int
);

-- 人员列表
create table dbo.DW_RenYuanLieBiao (
	BiaoShi bigint not null primary key,
	RenYuanMingCheng varchar(100)
);
