namespace AttachDBFileName {
    using System;
    using System.Data;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PerfTestDataSet : global::System.Data.DataSet {
        
        private TestDataDataTable m_tableTestData;
        
        /// <summary>
        ///Initializes a new instance of the PerfTestDataSet class holding its TestData table.
        ///</summary>
        public PerfTestDataSet() {
            this.DataSetName = "PerfTestDataSet";
            this.m_tableTestData = new TestDataDataTable();
            this.Tables.Add(this.m_tableTestData);
        }
        
        /// <summary>
        ///Gets the TestData table.
        ///</summary>
        public TestDataDataTable TestData {
            get {
                return this.m_tableTestData;
            }
        }
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class TestDataDataTable : global::System.Data.DataTable {
            
            /// <summary>
            ///Initializes a new instance of the TestDataDataTable class with the columns of table TestData.
            ///</summary>
            public TestDataDataTable() {
                this.TableName = "TestData";
                global::System.Data.DataColumn columnTestID = new global::System.Data.DataColumn("TestID", typeof(int));
                columnTestID.AutoIncrement = true;
                columnTestID.ReadOnly = true;
                this.Columns.Add(columnTestID);
                this.Columns.Add("firstValue", typeof(string)).MaxLength = 50;
                this.Columns.Add("secondValue", typeof(string)).MaxLength = 50;
                this.Columns.Add("timeStamp", typeof(global::System.DateTime));
                this.PrimaryKey = new global::System.Data.DataColumn[] {
                            columnTestID};
            }
        }
    }
}
