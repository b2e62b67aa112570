/*
 * Runs YSRConnect's static helpers against a live PostgreSQL database, covering statements,
 * scalar, table and reader queries, reopening a closed connection, and errors from refused
 * statements.
 */
using System;
using System.Data;
using YSRCallPatient.Class;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// YSRConnect against the stand-in database: test.sh starts PostgreSQL, sets YSRConnString and
    /// puts the YSRComClass2 stand-in where YSRConnect looks for it.
    /// </summary>
    public class YSRConnectTests
    {
        [Fact]
        public void WritesAndReadsBackTheDatabaseKoreanIncluded()
        {
            // The table is dropped first so that rows from an earlier run do not change the counts
            // below.
            YSRConnect.YSRExecuteNonQuery("DROP TABLE IF EXISTS test_patient");
            Assert.True(YSRConnect.YSRExecuteNonQuery("CREATE TABLE test_patient (cno integer, pname varchar(20))"));
            YSRConnect.YSRExecuteNonQuery("INSERT INTO test_patient VALUES (1, '홍길동'), (2, '김영희')");

            // Scalar results come back as strings, and a query that finds no row gives an empty
            // string.
            Assert.Equal("2", YSRConnect.YSRExecuteScalar("SELECT count(*) FROM test_patient"));
            Assert.Equal("", YSRConnect.YSRExecuteScalar("SELECT pname FROM test_patient WHERE cno = 3"));
            DataTable table = YSRConnect.YSRExecuteDataTable("SELECT cno, pname FROM test_patient ORDER BY cno");
            // Column types survive the round trip: cno reads back as an int and pname as a string.
            Assert.Equal(new object[] { 1, "홍길동" }, table.Rows[0].ItemArray);
            // The using block disposes the reader before the test ends.
            using (var reader = YSRConnect.YSRExecuteReader("SELECT pname FROM test_patient WHERE cno = 2"))
            {
                Assert.True(reader.Read());
                Assert.Equal("김영희", reader.GetString(0));
            }
        }

        [Fact]
        public void ClosedConnectionOpensAgainWhenChecked()
        {
            Assert.True(YSRConnect.CheckDBConnection());
            YSRConnect.DBClose();

            // After DBClose the check reopens the connection and returns true, and the next query
            // runs on it.
            Assert.True(YSRConnect.CheckDBConnection());
            Assert.Equal("1", YSRConnect.YSRExecuteScalar("SELECT 1"));
        }

        [Fact]
        public void StatementTheDatabaseRefusesThrows()
        {
            // Database errors reach the caller as exceptions rather than as a false or empty
            // result.
            Assert.ThrowsAny<Exception>(() => YSRConnect.YSRExecuteNonQuery("INSERT INTO no_such_table VALUES (1)"));
            Assert.ThrowsAny<Exception>(() => YSRConnect.YSRExecuteScalar("SELECT no_such_column"));
        }
    }
}
