namespace AttachDBFileName.PerfTestDataSetTableAdapters {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Reflection;
    
    
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.ComponentModel.DataObjectAttribute(true)]
    [global::System.ComponentModel.DesignerAttribute("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner" +
        ", Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
    public class TestDataTableAdapter : global::System.ComponentModel.Component
    {
        
        private SqlDataAdapter m_adapter;
        
        private SqlConnection m_connection;
        
        private SqlCommand[] m_commandCollection;

        public Int32 StoredProcedureQueryInsert(string QueryString, string Parameter1, string Parameter2, string Parameter3)
        {
            SqlCommand query = new SqlCommand();
            Int32 result;

            try
            {
                query.CommandText = QueryString;
                query.Connection = this.Connection;
                query.Connection.Open();
                query.Parameters.AddWithValue("@firstValue", Parameter1);  // first value
                query.Parameters.AddWithValue("@secondValue", Parameter2);  // second value
                query.Parameters.AddWithValue("@timeStamp", Parameter3);  // timeStamp                
                query.CommandType = System.Data.CommandType.StoredProcedure;

                result = query.ExecuteNonQuery();
            }
            finally
            {
                query.Connection.Close();
            }

            return result;
        }

        public Int32 QueryInsert(string QueryString)
        {
            SqlCommand query = new SqlCommand();

            query.CommandText = QueryString;

            Int32 result;

            try
            {
                query.Connection = this.Connection;
                query.Connection.Open();
                result = query.ExecuteNonQuery();
            }
            finally
            {
                query.Connection.Close();
            }

            return result;
        }

        public void AttachDB2()
        {
            if (m_connection == null)
            {
                m_connection = new SqlConnection();
                this.InitConnection();
            }
            else
            {
                m_connection.Close();
            }

            string executableDirectory;
            executableDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.IntegratedSecurity = true;
            builder.DataSource = m_connection.DataSource;
            builder.AttachDBFilename = executableDirectory + "\\" + "Database2\\PerfTest.mdf";

            m_connection.ConnectionString = builder.ConnectionString;
        }

        public void AttachDB1()
        {
            if (m_connection == null)
            {
                m_connection = new SqlConnection();
                this.InitConnection();
            }
            else
            {
                m_connection.Close();
            }

            string executableDirectory;
            executableDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.IntegratedSecurity = true;
            builder.DataSource = m_connection.DataSource;
            builder.AttachDBFilename = executableDirectory + "\\" + "Database1\\PerfTest.mdf";

            m_connection.ConnectionString = builder.ConnectionString;
        }

        public string GetAttachedDBFilename() 
        {
            if (m_connection == null)
            {
                m_connection = new SqlConnection();
                this.InitConnection();
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

            builder.ConnectionString = m_connection.ConnectionString;

            if (builder.AttachDBFilename != null)
            {
                return TrimPath(builder.AttachDBFilename);
            }
            else
            {
                return string.Empty;
            }
        }
        
        private string TrimPath(string fullPath)
        {
            if (fullPath.IndexOf("\\") == 0)
            {
                return String.Empty;
            }

            int backSlashIndex = fullPath.Length - 1;

            string trimmedPath = String.Empty;
            int trimmedPathDepth = 1;

            while (backSlashIndex > -1 && trimmedPathDepth < 5)
            {
                int newBackSlashIndex = fullPath.LastIndexOfAny(new char[] { '\\', '/' }, backSlashIndex);
                trimmedPath = "..\\" + fullPath.Substring(newBackSlashIndex + 1);

                backSlashIndex = newBackSlashIndex - 1;
                trimmedPathDepth++;
            }

            return trimmedPath;
        }

        /// <summary>
        ///Initializes a new instance of the TestDataTableAdapter class.
        ///</summary>
        public TestDataTableAdapter()
        {
            this.m_clearBeforeFill = true;
        }
        
        /// <summary>
        ///Gets the adapter used to interact with the database.
        ///</summary>
        private SqlDataAdapter Adapter {
            get {
                if ((m_adapter == null)) {
                    this.InitAdapter();
                }
                return this.m_adapter;
            }
        }
        
        /// <summary>
        ///Gets or sets the connection used to access the database.
        ///</summary>
        internal SqlConnection Connection {
            get {
                if ((this.m_connection == null)) {
                    this.InitConnection();
                }
                return this.m_connection;
            }
            set {
                this.m_connection = value;
                if ((this.Adapter.InsertCommand != null)) {
                    this.Adapter.InsertCommand.Connection = value;
                }
                if ((this.Adapter.DeleteCommand != null)) {
                    this.Adapter.DeleteCommand.Connection = value;
                }
                if ((this.Adapter.UpdateCommand != null)) {
                    this.Adapter.UpdateCommand.Connection = value;
                }
                for (int i = 0; (i < this.CommandCollection.Length); i = (i + 1)) {
                    if ((this.CommandCollection[i] != null)) {
                        this.CommandCollection[i].Connection = value;
                    }
                }
            }
        }
        
        /// <summary>
        ///Gets an array of <see cref="System.Data.SqlClient.SqlCommand"/> instances used in the last executed query.
        ///</summary>
        protected SqlCommand[] CommandCollection {
            get {
                if ((m_commandCollection == null)) {
                    this.InitCommandCollection();
                }
                return this.m_commandCollection;
            }
        }

        private bool m_clearBeforeFill;

        /// <summary>
        ///Indicates whether dataTable.Clear() should be called on execution of the Fill methods.
        ///</summary>
        public bool ClearBeforeFill {
            get {
                return m_clearBeforeFill;
            }
            set {
                m_clearBeforeFill = value;
            }
        }
        
        /// <summary>
        ///Configure the Adapter member.
        ///</summary>
        private void InitAdapter() {
            this.m_adapter = new SqlDataAdapter();
            global::System.Data.Common.DataTableMapping tableMapping = new global::System.Data.Common.DataTableMapping();
            tableMapping.SourceTable = "Table";
            tableMapping.DataSetTable = "TestData";
            tableMapping.ColumnMappings.Add("TestID", "TestID");
            tableMapping.ColumnMappings.Add("firstValue", "firstValue");
            tableMapping.ColumnMappings.Add("secondValue", "secondValue");
            tableMapping.ColumnMappings.Add("tiemStamp", "timeStamp");
            tableMapping.ColumnMappings.Add("timeStamp", "timeStamp");
            this.m_adapter.TableMappings.Add(tableMapping);
            this.m_adapter.InsertCommand = new SqlCommand();
            this.m_adapter.InsertCommand.Connection = this.Connection;
            this.m_adapter.InsertCommand.CommandText = "INSERT INTO [dbo].[TestData] ([firstValue], [secondValue], [timeStamp]) VALUES (" +
                "@firstValue, @secondValue, @timeStamp)";
            this.m_adapter.InsertCommand.CommandType = global::System.Data.CommandType.Text;
            this.m_adapter.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@firstValue", global::System.Data.SqlDbType.VarChar, 0, global::System.Data.ParameterDirection.Input, 0, 0, "firstValue", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this.m_adapter.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@secondValue", global::System.Data.SqlDbType.VarChar, 0, global::System.Data.ParameterDirection.Input, 0, 0, "secondValue", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this.m_adapter.InsertCommand.Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@timeStamp", global::System.Data.SqlDbType.DateTime, 0, global::System.Data.ParameterDirection.Input, 0, 0, "timeStamp", global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
        }
        
        /// <summary>
        ///Ensure the Connection member has been initialized.
        ///</summary>
        private void InitConnection() {
            this.m_connection = new SqlConnection();
            this.m_connection.ConnectionString = global::AttachDBFileName.Properties.Settings.Default.PerfTestConnectionString;
        }

        /// <summary>
        ///Ensure the CommandCollection member has been initialized.
        ///</summary>
        private void InitCommandCollection() {
            this.m_commandCollection = new SqlCommand[2];
            this.m_commandCollection[0] = new SqlCommand();
            this.m_commandCollection[0].Connection = this.Connection;
            this.m_commandCollection[0].CommandText = "SELECT TestID, firstValue, secondValue, timeStamp FROM dbo.TestData";
            this.m_commandCollection[0].CommandType = global::System.Data.CommandType.Text;
            this.m_commandCollection[1] = new SqlCommand();
            this.m_commandCollection[1].Connection = this.Connection;
            this.m_commandCollection[1].CommandText = "dbo.spInsertData";
            this.m_commandCollection[1].CommandType = global::System.Data.CommandType.StoredProcedure;
            this.m_commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@RETURN_VALUE", global::System.Data.SqlDbType.Int, 4, global::System.Data.ParameterDirection.ReturnValue, 10, 0, null, global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this.m_commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@firstValue", global::System.Data.SqlDbType.VarChar, 50, global::System.Data.ParameterDirection.Input, 0, 0, null, global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this.m_commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@secondValue", global::System.Data.SqlDbType.VarChar, 50, global::System.Data.ParameterDirection.Input, 0, 0, null, global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
            this.m_commandCollection[1].Parameters.Add(new global::System.Data.SqlClient.SqlParameter("@timeStamp", global::System.Data.SqlDbType.DateTime, 8, global::System.Data.ParameterDirection.Input, 23, 3, null, global::System.Data.DataRowVersion.Current, false, null, "", "", ""));
        }
        
        /// <summary>
        ///Fill a <see cref="PerfTestDataSet.TestDataDataTable"/> with values from the database.
        ///</summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Fill, true)]
        public virtual int Fill(PerfTestDataSet.TestDataDataTable dataTable) {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            if ((this.ClearBeforeFill == true)) {
                dataTable.Clear();
            }
            int returnValue = this.Adapter.Fill(dataTable);
            return returnValue;
        }
        
        /// <summary>
        ///Insert a new row in the database.
        ///</summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(string firstValue, string secondValue, System.Nullable<System.DateTime> timeStamp) {
            if ((firstValue == null)) {
                this.Adapter.InsertCommand.Parameters[0].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[0].Value = ((string)(firstValue));
            }
            if ((secondValue == null)) {
                this.Adapter.InsertCommand.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[1].Value = ((string)(secondValue));
            }
            if ((timeStamp.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[2].Value = ((System.DateTime)(timeStamp.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            this.Adapter.InsertCommand.Connection.Open();
            int returnValue;
            try {
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
        
        /// <summary>
        ///Represents the Fill method of the selectCommand1
        ///</summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Select, true)]
        public virtual PerfTestDataSet.TestDataDataTable GetData() {
            this.Adapter.SelectCommand = this.CommandCollection[0];
            PerfTestDataSet.TestDataDataTable dataTable = new PerfTestDataSet.TestDataDataTable();
            this.Adapter.Fill(dataTable);
            return dataTable;
        }
        
        /// <summary>
        ///Update rows in the database source.
        ///</summary>
        public virtual int Update(PerfTestDataSet.TestDataDataTable dataTable) {
            return this.Adapter.Update(dataTable);
        }
        
        /// <summary>
        ///Update rows in the database source.
        ///</summary>
        public virtual int Update(PerfTestDataSet dataSet) {
            return this.Adapter.Update(dataSet, "TestData");
        }
        
        /// <summary>
        ///Update rows in the database source.
        ///</summary>
        public virtual int Update(global::System.Data.DataRow dataRow) {
            return this.Adapter.Update(new global::System.Data.DataRow[] {
                        dataRow});
        }
        
        /// <summary>
        ///Update rows in the database source.
        ///</summary>
        public virtual int Update(global::System.Data.DataRow[] dataRows) {
            return this.Adapter.Update(dataRows);
        }
        
        /// <summary>
        ///Execute SqlCommand
        ///</summary>
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, false)]
        public virtual System.Nullable<int> spInsertData(string firstValue, string secondValue, System.Nullable<System.DateTime> timeStamp) {
            global::System.Data.SqlClient.SqlCommand command = this.CommandCollection[1];
            if ((firstValue == null)) {
                command.Parameters[1].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[1].Value = ((string)(firstValue));
            }
            if ((secondValue == null)) {
                command.Parameters[2].Value = ((object)(System.DBNull.Value));
            }
            else {
                command.Parameters[2].Value = ((string)(secondValue));
            }
            if ((timeStamp.HasValue == true)) {
                command.Parameters[3].Value = ((System.DateTime)(timeStamp.Value));
            }
            else {
                command.Parameters[3].Value = global::System.DBNull.Value;
            }
            global::System.Data.ConnectionState previousConnectionState = command.Connection.State;
            command.Connection.Open();
            try {
                command.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    command.Connection.Close();
                }
            }
            if (((command.Parameters[0].Value == null) 
                        || (command.Parameters[0].Value.GetType() == typeof(global::System.DBNull)))) {
                return new Nullable<int>();
            }
            else {
                return new Nullable<int>(((int)(command.Parameters[0].Value)));
            }
        }
    }
}

#pragma warning restore 1591
