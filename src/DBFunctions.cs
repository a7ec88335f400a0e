using System.Data;
using System.Data.Common;

namespace MODOEUPDTCREC
{
    public static class DBFunctions
    {
        // The ADO.NET provider's invariant name and the company database's connection string.
        public static string dsnCompType;
        public static string dsnCompStr;

        /// <summary>
        /// Returns the rows of a query in a DataTable.
        /// </summary>
        public static DataTable getdata(string comptype, string compstr, string query)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(comptype);
            using (DbConnection conn = factory.CreateConnection())
            {
                conn.ConnectionString = compstr;
                DbDataAdapter adapter = factory.CreateDataAdapter();
                adapter.SelectCommand = conn.CreateCommand();
                adapter.SelectCommand.CommandText = query;
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }
    }
}
