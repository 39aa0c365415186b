/*
 * Integration tests of the database layer against the live database configured as "Fw_Systems".
 * Each test creates a fresh table, then checks reads into DataSets, parameterised and
 * transactional writes, single-value reads, the max-plus-step helpers and row ids reserved in
 * blocks through G_BiaoLiuShuiHao. The assembly attribute turns off parallel runs because all
 * tests share that database and the id table. The database must accept the SQL used here, such as
 * "drop table if exists" and multi-row inserts.
 */
using System;
using System.Collections;
using System.Data;
using PRITATO.Base.DB;
using PRITATO.DataAccess;
using Raldatia.DataWork.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

#pragma warning disable 618
public class DBTests
{
	const string Fw = "Fw_Systems";
	/// <summary>
	/// xUnit creates a new class instance for each test, so each test gets its own CDBBase.
	/// </summary>
	CDBBase db = new CDBBase(Fw);

	// 每个测试用一张新表
	void NewTable(string name)
	{
		db.ExecuteSql("drop table if exists " + name, false);
		// HangBiaoShi is the primary key, so a duplicate insert fails and UpdateDataSet has the
		// key its command builder needs.
		db.ExecuteSql("create table " + name + " (HangBiaoShi int primary key, MingCheng varchar(50), CiXu int)", false);
	}

	int Count(string table)
	{
		string n = "";
		// The table name is pasted after "from", so callers can append a where clause, as the id
		// test does. The returned error message is ignored here.
		db.GetOnlyFieldValue("select count(*) from " + table, ref n);
		return Convert.ToInt32(n);
	}

	[Fact]
	public void OpenDataGivesRowsAndFillsANamedTable()
	{
		NewTable("T_OpenData");
		db.ExecuteSql("insert into T_OpenData values (1, 'a', 1), (2, 'b', 2)", false);
		DataSet ds = new SysData().OpenData("select * from T_OpenData order by HangBiaoShi");
		Assert.Equal(2, ds.Tables[0].Rows.Count);
		Assert.Equal("b", ds.Tables[0].Rows[1]["MingCheng"]);

		DataSet given = new DataSet();
		// A DataSet passed in comes back as the same instance, holding a table with the given
		// name.
		Assert.Same(given, db.OpenData("select * from T_OpenData", given, "Biao"));
		Assert.Equal(2, given.Tables["Biao"].Rows.Count);
		Assert.Equal(2, new SysData().OpenData("select * from T_OpenData", null, "Biao").Tables["Biao"].Rows.Count);

		// On failure OpenData returns null instead of throwing, and stores the error message and
		// the SQL, joined by a colon, in InnerSQL.
		Assert.Null(db.OpenData("select * from T_NoSuchTable"));
		Assert.Matches("^.+:select \\* from T_NoSuchTable$", db.InnerSQL);
	}

	[Fact]
	public void ObsoleteStaticQueriesNameTheirTable()
	{
		NewTable("T_Static");
		db.ExecuteSql("insert into T_Static values (1, 'a', 1), (2, 'b', 2)", false);
		// Unlike OpenData, these static helpers throw Exception on failure, as the last assertion
		// shows.
		Assert.Equal("Biao", CDBBase.ExecuteDataSet("select * from T_Static", "Biao", Fw).Tables[0].TableName);
		Assert.Equal(2, CDBBase.ExecuteDataSet("select * from T_Static", Fw).Tables[0].Rows.Count);
		QueryParameterCollection qc = new QueryParameterCollection();
		qc.Add("@MingCheng", "b");
		Assert.Equal(2, CDBBase.ExecuteDataSet("select * from T_Static where MingCheng = @MingCheng", Fw, qc).Tables[0].Rows[0]["HangBiaoShi"]);

		// The blank-row read gives the table's schema, named after the table, with no rows.
		DataSet blank = CDBBase.ReadBlankRow("T_Static", Fw);
		Assert.Equal("T_Static", blank.Tables[0].TableName);
		Assert.Equal(3, blank.Tables[0].Columns.Count);
		Assert.Empty(blank.Tables[0].Rows);
		Assert.Throws<Exception>(() => CDBBase.ExecuteDataSet("select * from T_NoSuchTable", Fw));
	}

	[Fact]
	public void ExecuteSqlStoresRowsAndReaderReadsThem()
	{
		NewTable("T_Exec");
		Assert.Equal(1, db.ExecuteSql("insert into T_Exec values (1, 'a', 1)", false));
		QueryParameterCollection parms = new QueryParameterCollection();
		parms.Add("@HangBiaoShi", 2);
		parms.Add("@MingCheng", "乙");
		Assert.Equal(1, new SysData().ExecuteSql("insert into T_Exec (HangBiaoShi, MingCheng) values (@HangBiaoShi, @MingCheng)", parms));
		// Both rows get CiXu 5; the following static update adds 1, which is why 6 is read back
		// below.
		Assert.Equal(2, new SysData().ExecuteSql("update T_Exec set CiXu = 5"));
		Assert.True(CDBBase.ExecuteNonQuery("update T_Exec set CiXu = CiXu + 1", Fw));
		// A duplicate key makes ExecuteSql return -1 instead of throwing.
		Assert.Equal(-1, db.ExecuteSql("insert into T_Exec values (1, 'dup', 1)", false));

		IDataReader dr = new SysData().ExecuteReader("select MingCheng, CiXu from T_Exec order by HangBiaoShi");
		Assert.True(dr.Read());
		Assert.Equal("a", dr["MingCheng"]);
		Assert.True(dr.Read());
		Assert.Equal("乙", dr["MingCheng"]);
		Assert.Equal(6, dr["CiXu"]);
		Assert.False(dr.Read());
		dr.Close();

		// 关闭DataReader即关闭其连接
		db.DataAccessManage.Open();
		dr = db.DataAccessManage.ExecuteReader("select 1");
		// DbDataAccess.ExecuteReader does not open a connection itself, which is why Open is
		// called first.
		Assert.False(db.DataAccessManage.IsClosed);
		dr.Close();
		Assert.True(db.DataAccessManage.IsClosed);
	}

	[Fact]
	public void TransactionsStoreAllOrNothing()
	{
		NewTable("T_Trans");
		CDBBase t = new CDBBase(Fw);
		// t has its own connection for the transaction. Count uses db, a separate connection, so
		// it sees only committed rows.
		t.DataAccessManage.Open();
		t.DataAccessManage.BeginTransaction();
		Assert.Equal(1, t.ExecuteSql("insert into T_Trans values (1, 'a', 1)", true));
		t.DataAccessManage.RollBackTransaction();
		Assert.Equal(0, Count("T_Trans"));

		t.DataAccessManage.BeginTransaction();
		QueryParameterCollection parms = new QueryParameterCollection();
		parms.Add("@MingCheng", "b");
		t.ExecuteSql("insert into T_Trans values (2, @MingCheng, 2)", parms, true);
		Assert.Equal(0, Count("T_Trans"));
		t.DataAccessManage.CommitTransaction();
		// Clear returns an empty string on success.
		Assert.Equal("", t.Clear());
		Assert.Equal(1, Count("T_Trans"));

		ArrayList cmds = new ArrayList();
		cmds.Add("insert into T_Trans values (3, 'c', 3)");
		cmds.Add("insert into T_Trans values (2, 'dup', 2)");
		// Each command is paired by position with an entry in the parameter list, where null means
		// no parameters. The duplicate key 2 makes the whole list fail and undoes the first insert
		// as well, so the count stays at 1.
		Assert.Throws<Exception>(() => CDBBase.ExecuteCommandList(cmds, new ArrayList(new object[] { null, null }), Fw));
		Assert.Equal(1, Count("T_Trans"));
		cmds[1] = "insert into T_Trans values (@HangBiaoShi, 'd', 4)";
		QueryParameterCollection p4 = new QueryParameterCollection();
		p4.Add("@HangBiaoShi", 4);
		// With the second insert valid, both rows are stored: 1 + 2 = 3.
		Assert.True(CDBBase.ExecuteCommandList(cmds, new ArrayList(new object[] { null, p4 }), Fw));
		Assert.Equal(3, Count("T_Trans"));
	}

	[Fact]
	public void GetOnlyFieldValueReadsTheFirstRow()
	{
		NewTable("T_Only");
		db.ExecuteSql("insert into T_Only values (1, 'a', 7), (2, 'b', 8)", false);
		string v = "x";
		// With a field name, that column of the first row is returned; without one, the first
		// column is returned.
		Assert.Equal("", new SysData().GetOnlyFieldValue("select MingCheng, CiXu from T_Only order by HangBiaoShi", "CiXu", ref v));
		Assert.Equal("7", v);
		Assert.Equal("", new SysData().GetOnlyFieldValue("select MingCheng from T_Only order by HangBiaoShi desc", ref v));
		Assert.Equal("b", v);
		// No rows still counts as success and sets the value to an empty string; an unknown column
		// gives a message.
		Assert.Equal("", db.GetOnlyFieldValue("select MingCheng from T_Only where 0 <> 0", "MingCheng", ref v));
		Assert.Equal("", v);
		v = "x";
		Assert.Equal("", db.GetOnlyFieldValue("select MingCheng from T_Only where 0 <> 0", ref v));
		Assert.Equal("", v);
		Assert.NotEqual("", db.GetOnlyFieldValue("select nothing from T_Only", "nothing", ref v));
	}

	[Fact]
	public void MaxValueIsOneOnAnEmptyTableElseMaxPlusStep()
	{
		NewTable("T_Max");
		// An empty table gives 1. Otherwise the result is max plus step, with a default step of 4:
		// HangBiaoShi 10 gives 14, or 13 with step 3; CiXu 20 gives 24, or 21 with step 1.
		Assert.Equal(1, db.GetMaxValue("T_Max", "HangBiaoShi"));
		Assert.Equal(1, db.GetMaxCiXu("T_Max"));
		db.ExecuteSql("insert into T_Max values (10, 'a', 20)", false);
		Assert.Equal(14, db.GetMaxValue("T_Max", "HangBiaoShi"));
		Assert.Equal(13, db.GetMaxValue("T_Max", "HangBiaoShi", 3));
		Assert.Equal(24, db.GetMaxCiXu("T_Max"));
		Assert.Equal(21, db.GetMaxCiXu("T_Max", 1));
	}

	[Fact]
	public void RowIdsComeFromReservedBlocks()
	{
		// Emptying G_BiaoLiuShuiHao resets every counter.
		db.ExecuteSql("delete from G_BiaoLiuShuiHao", false);
		// Trace: the first id is 1; step 1 gives 2; step 3 gives 3 to 5 and returns 5; the default
		// step gives 6 to 9 and returns 9.
		Assert.Equal(1, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id1", "HangBiaoShi"));
		Assert.Equal(2, db.GetMaxHangBiaoShi("T_Id1", "HangBiaoShi", 1));
		Assert.Equal(5, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id1", "HangBiaoShi", 3));
		// 默认步长4：每次取4个号，返回最后一个
		Assert.Equal(9, db.GetMaxHangBiaoShi("T_Id1"));

		// With a counter of 20000, the next id is 20001 and the stored counter becomes 30000, so a
		// block of 10000 numbers is reserved.
		db.ExecuteSql("insert into G_BiaoLiuShuiHao values (900, 'T_Id2', 'HangBiaoShi', 20000)", false);
		Assert.Equal(20001, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id2", "HangBiaoShi"));
		string stored = "";
		db.GetOnlyFieldValue("select LiuShuiHao from G_BiaoLiuShuiHao where BiaoMing = 'T_Id2'", ref stored);
		Assert.Equal("30000", stored);

		// 旧块不够时重新保留一块，旧块余下的号不再使用
		Assert.Equal(9999, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id3", "HangBiaoShi", 9999));
		// 9999 used 1 to 9999, and its block ends at 10000. Only one number is left there, so the
		// next block is 10001 to 20000, and a request for 2 returns 10002.
		Assert.Equal(10002, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id3", "HangBiaoShi", 2));
		db.GetOnlyFieldValue("select LiuShuiHao from G_BiaoLiuShuiHao where BiaoMing = 'T_Id3'", ref stored);
		Assert.Equal("20000", stored);
		db.GetOnlyFieldValue("select HangBiaoShi from G_BiaoLiuShuiHao where BiaoMing = 'T_Id3'", ref stored);
		// The id table's own row key comes after the row 900 inserted by hand above.
		Assert.Equal("901", stored);

		// 每个字段有自己的流水号行
		Assert.Equal(1, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id4", "CiXu"));
		Assert.Equal(1, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id4", "HangBiaoShi"));
		// One counter row for CiXu and one for HangBiaoShi.
		Assert.Equal(2, Count("G_BiaoLiuShuiHao where BiaoMing = 'T_Id4'"));

		// 超过块大小的请求保留与请求同样多的号
		Assert.Equal(10001, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id5", "HangBiaoShi", 10001));
		// The first request reserves 1 to 10001. The second, for 10002, finds nothing left and
		// reserves 10002 to 20003, returning the last number.
		Assert.Equal(20003, LiuShuiHaoManager.GetNewHangBiaoShi(Fw, "T_Id5", "HangBiaoShi", 10002));
		db.GetOnlyFieldValue("select LiuShuiHao from G_BiaoLiuShuiHao where BiaoMing = 'T_Id5'", ref stored);
		Assert.Equal("20003", stored);
	}

	[Fact]
	public void UpdateDataSetStoresChangedAndAddedRows()
	{
		NewTable("T_Update");
		db.ExecuteSql("insert into T_Update values (1, 'a', 1), (2, 'b', 2)", false);
		DataSet ds = CDBBase.ExecuteDataSet("select * from T_Update order by HangBiaoShi", "Biao", Fw);
		// One row is changed, one deleted and one added; UpdateDataSet writes all three kinds,
		// leaving rows 1 and 3.
		ds.Tables[0].Rows[0]["MingCheng"] = "甲";
		ds.Tables[0].Rows[1].Delete();
		ds.Tables[0].Rows.Add(3, "c", 3);
		Assert.Same(ds, CDBBase.UpdateDataSet(ds, "Biao", "T_Update", Fw));
		DataTable dt = db.OpenData("select * from T_Update order by HangBiaoShi").Tables[0];
		Assert.Equal(2, dt.Rows.Count);
		Assert.Equal("甲", dt.Rows[0]["MingCheng"]);
		Assert.Equal(3, dt.Rows[1]["HangBiaoShi"]);
	}

	[Fact]
	public void ValueChecks()
	{
		// isNull is true only for null or empty, not for whitespace.
		Assert.True(CDBBase.isNull(""));
		Assert.True(CDBBase.isNull(null));
		Assert.False(CDBBase.isNull(" "));
		// isDate rejects a day that exists only in a leap year when the year is not one.
		Assert.True(CDBBase.isDate("2024-02-29"));
		Assert.False(CDBBase.isDate("2023-02-29"));
		// isInt rejects int.MaxValue + 1, which isLong accepts; isLong rejects decimals, which
		// isSng accepts.
		Assert.True(CDBBase.isInt("2147483647"));
		Assert.False(CDBBase.isInt("2147483648"));
		Assert.True(CDBBase.isLong("2147483648"));
		Assert.False(CDBBase.isLong("1.5"));
		Assert.True(CDBBase.isSng("1.5"));
		Assert.False(CDBBase.isSng("a"));
		// The default format is year-month-day with 24-hour time; a format can be given, and
		// unparseable text gives an empty string.
		Assert.Equal("2024-02-29 13:05:09", CDBBase.dtToString(new DateTime(2024, 2, 29, 13, 5, 9)));
		Assert.Equal("20240229", CDBBase.dtToString("2024-02-29", "yyyyMMdd"));
		Assert.Equal("", CDBBase.dtToString("not a date"));
	}
}
