namespace AttachDBFileName.Tests {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using AttachDBFileName.PerfTestDataSetTableAdapters;
    using Xunit;
    
    
    /// <summary>
    ///Runs each job of TestDataTableAdapter against the SQL Server stand-in, which is started here once.
    ///</summary>
    public class TestDataTableAdapterTests
    {
        private TestDataTableAdapter m_adapter = new TestDataTableAdapter();

        /// <summary>
        /// The "N" format gives 32 hex digits, which makes this test's rows easy to tell apart from
        /// rows other tests leave in the same file.
        /// </summary>
        private string m_value = Guid.NewGuid().ToString("N");

        static TestDataTableAdapterTests()
        {
            SqlServer.Program.Start(Path.Combine(AppContext.BaseDirectory, "PerfTest.sql"));
        }

        public TestDataTableAdapterTests()
        {
            m_adapter.AttachDB1();
        }

        /// <summary>
        ///Gets the rows of a table whose firstValue is the given value.
        ///</summary>
        private static DataRow[] Rows(DataTable table, string firstValue)
        {
            // Equals is called on the string, so a row whose firstValue is DBNull compares false
            // instead of throwing.
            return table.Rows.Cast<DataRow>().Where(row => firstValue.Equals(row["firstValue"])).ToArray();
        }

        [Fact]
        public void AttachDB1AndAttachDB2SwitchDatabases()
        {
            // The row goes into Database1. After AttachDB2 the same adapter must not see it, and
            // after AttachDB1 it must see it exactly once.
            m_adapter.Insert(m_value, null, null);
            m_adapter.AttachDB2();
            Assert.Empty(Rows(m_adapter.GetData(), m_value));
            m_adapter.AttachDB1();
            Assert.Single(Rows(m_adapter.GetData(), m_value));
        }

        [Fact]
        public void GetAttachedDBFilenameGivesTheLastFourParts()
        {
            // An adapter that was never attached gives an empty string.
            Assert.Equal("", new TestDataTableAdapter().GetAttachedDBFilename());
            Assert.Equal("..\\Debug/net10.0\\Database1\\PerfTest.mdf", m_adapter.GetAttachedDBFilename());
        }

        [Fact]
        public void QueryInsertRunsTheSql()
        {
            // Earlier runs may already have left "query" rows, so the test checks for exactly one
            // more row rather than a fixed total.
            int before = Rows(m_adapter.GetData(), "query").Length;
            Assert.Equal(1, m_adapter.QueryInsert("INSERT INTO TestData (firstValue, secondValue) VALUES ('query', 'insert')"));
            Assert.Equal(before + 1, Rows(m_adapter.GetData(), "query").Length);
        }

        [Fact]
        public void StoredProcedureQueryInsertCallsTheProcedure()
        {
            // The call returns the rows affected by the procedure, which is 1 for its single
            // insert.
            Assert.Equal(1, m_adapter.StoredProcedureQueryInsert("spInsertData", m_value, "second", "2026-12-14 10:20:30"));
            Assert.Single(Rows(m_adapter.GetData(), m_value));
        }

        [Fact]
        public void InsertStoresNullsAsNull()
        {
            Assert.Equal(1, m_adapter.Insert(m_value, null, null));
            DataRow row = Rows(m_adapter.GetData(), m_value).Single();
            Assert.True(row.IsNull("secondValue") && row.IsNull("timeStamp"));
        }

        [Fact]
        public void SpInsertDataAddsTheRowAndReturnsItsStatus()
        {
            // The half second survives the round trip because datetime travels in 1/300-second
            // units: 37230.5 s × 300 = 11,169,150 units exactly, which converts back to 37230.5 s.
            DateTime timeStamp = new DateTime(2026, 12, 14, 10, 20, 30, 500);
            // The value 0 is the procedure's return status, not a count of rows.
            Assert.Equal(0, m_adapter.spInsertData(m_value, "second", timeStamp));
            DataRow row = Rows(m_adapter.GetData(), m_value).Single();
            Assert.Equal("second", row["secondValue"]);
            Assert.Equal(timeStamp, row["timeStamp"]);
        }

        [Fact]
        public void FillClearsTheTableUnlessClearBeforeFillIsFalse()
        {
            m_adapter.Insert(m_value, null, null);
            PerfTestDataSet.TestDataDataTable table = new PerfTestDataSet.TestDataDataTable();
            // This row exists only in the local table and is never saved.
            table.Rows.Add(null, "unsaved", null, null);
            m_adapter.ClearBeforeFill = false;
            // With ClearBeforeFill false, Fill appends the loaded rows and keeps "unsaved".
            m_adapter.Fill(table);
            Assert.Single(Rows(table, "unsaved"));
            Assert.Single(Rows(table, m_value));
            m_adapter.ClearBeforeFill = true;
            // Fill returns the number of rows it loaded, so after clearing the table it matches a
            // fresh GetData count.
            Assert.Equal(m_adapter.GetData().Rows.Count, m_adapter.Fill(table));
            Assert.Empty(Rows(table, "unsaved"));
        }

        [Fact]
        public void UpdateSavesNewRows()
        {
            PerfTestDataSet dataSet = new PerfTestDataSet();
            dataSet.TestData.Rows.Add(null, m_value, "table", null);
            Assert.Equal(1, m_adapter.Update(dataSet.TestData));
            dataSet.TestData.Rows.Add(null, m_value, "dataSet", null);
            // Only the row added since the last Update is still in the Added state, so saving the
            // whole data set inserts 1 row.
            Assert.Equal(1, m_adapter.Update(dataSet));
            Assert.Equal(1, m_adapter.Update(dataSet.TestData.Rows.Add(null, m_value, "row", null)));
            Assert.Equal(2, m_adapter.Update(new DataRow[] {
                        dataSet.TestData.Rows.Add(null, m_value, "rows", null),
                        dataSet.TestData.Rows.Add(null, m_value, "rows", null)}));
            // The Update calls saved 1 + 1 + 1 + 2 rows, which gives five rows with this value.
            Assert.Equal(5, Rows(m_adapter.GetData(), m_value).Length);
        }

        [Fact]
        public void FailuresThrowSqlException()
        {
            // Errors raised in the database come back as SqlException, and their message keeps the
            // text from SQLite.
            Assert.Contains("no such table", Assert.Throws<SqlException>(() => m_adapter.QueryInsert("INSERT INTO NoSuchTable VALUES (1)")).Message);
            Assert.Contains("Could not find stored procedure", Assert.Throws<SqlException>(() => m_adapter.StoredProcedureQueryInsert("spNoSuchProcedure", "a", "b", "2026-12-14")).Message);
            Assert.Throws<SqlException>(() => m_adapter.StoredProcedureQueryInsert("spInsertData", m_value, "b", "no date"));
            // None of the failed calls may leave a row behind.
            Assert.Empty(Rows(m_adapter.GetData(), m_value));
            // A new adapter that was never attached has no TestData table to read, so GetData
            // fails.
            Assert.Throws<SqlException>(() => new TestDataTableAdapter().GetData());
        }
    }
}
