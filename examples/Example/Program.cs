/*
 * Runs each way the adapter has of adding rows, first against Database1 and then against
 * Database2. It prints what each call returns and then prints every row of the attached file. The
 * same adapter is reused, and the AttachDB call at the top of each pass decides which file every
 * later call in that pass reaches. It needs two command-line arguments, which become firstValue
 * and secondValue.
 */
namespace AttachDBFileName.Example {
    using System;
    using System.Data;
    using AttachDBFileName.PerfTestDataSetTableAdapters;
    
    
    /// <summary>
    ///Adds rows to Database1 and then Database2 through each job of TestDataTableAdapter and prints them.
    ///Usage: Example firstValue secondValue
    ///</summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            TestDataTableAdapter adapter = new TestDataTableAdapter();

            // Pass 1 attaches Database1 and pass 2 attaches Database2, so rows from one pass
            // should not show in the other pass's listing.
            for (int database = 1; database <= 2; database++)
            {
                if (database == 1)
                {
                    adapter.AttachDB1();
                }
                else
                {
                    adapter.AttachDB2();
                }
                Console.WriteLine("GetAttachedDBFilename: " + adapter.GetAttachedDBFilename());
                // Fewer than two arguments make args[0] or args[1] throw IndexOutOfRangeException
                // here, before anything is printed for the insert calls.
                Console.WriteLine("Insert: " + adapter.Insert(args[0], args[1], DateTime.Now));
                Console.WriteLine("spInsertData: " + adapter.spInsertData(args[0], args[1], DateTime.Now));
                // The timestamp goes in as text in the sortable "s" format, unlike the DateTime
                // values passed to Insert and spInsertData.
                Console.WriteLine("StoredProcedureQueryInsert: " + adapter.StoredProcedureQueryInsert("spInsertData", args[0], args[1], DateTime.Now.ToString("s")));
                Console.WriteLine("QueryInsert: " + adapter.QueryInsert("INSERT INTO TestData (firstValue, secondValue) VALUES ('query', 'insert')"));

                PerfTestDataSet dataSet = new PerfTestDataSet();
                // The row is only added to the local table, so it stays in the Added state until
                // Update saves it.
                dataSet.TestData.Rows.Add(null, args[0], args[1], DateTime.Now);
                Console.WriteLine("Update: " + adapter.Update(dataSet));

                foreach (DataRow row in adapter.GetData().Rows)
                {
                    // Prints every column of the row, with DBNull cells coming out empty.
                    Console.WriteLine(string.Join(" | ", row.ItemArray));
                }
            }
        }
    }
}
