/*
 * Keeps the unit registry in a SQLite file beside the executable. A typed DataSet holds one
 * string-only table keyed by ID. The table adapter loads that table with Fill and writes added,
 * changed and deleted rows back with Update. Each adapter call opens its own connection, creates
 * the table if it is missing, and disposes the connection before returning.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace MotoTRBO_OpenTrack
{
    // The unit registry: table mSU_Table2 (ID, NOME, IMAGEM, TEMP1 = the unit's fence file).
    public class mSU_DB2DataSet : DataSet
    {
        private mSU_Table2DataTable tablemSU_Table2 = new mSU_Table2DataTable();

        public mSU_DB2DataSet()
        {
            DataSetName = "mSU_DB2DataSet";
            Tables.Add(tablemSU_Table2);
        }

        public mSU_Table2DataTable mSU_Table2
        {
            get { return tablemSU_Table2; }
        }

        public class mSU_Table2DataTable : DataTable
        {
            public mSU_Table2DataTable()
                : base("mSU_Table2")
            {
                // All four columns are strings, matching the TEXT columns in SQLite. Because ID is
                // the primary key, adding a row with a duplicate ID throws ConstraintException.
                foreach (string Coluna in new[] { "ID", "NOME", "IMAGEM", "TEMP1" }) Columns.Add(Coluna, typeof(string));
                PrimaryKey = new[] { Columns["ID"] };
            }
        }
    }
}

namespace MotoTRBO_OpenTrack.mSU_DB2DataSetTableAdapters
{
    // Reads and writes mSU_Table2 in mSU_DB2.db, beside the program; the table is created when missing.
    public class mSU_Table2TableAdapter : Component
    {
        private static readonly string Banco = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mSU_DB2.db");

        private SqliteDataAdapter Adaptador()
        {
            // The open connection is handed out through SelectCommand, and each caller disposes it
            // with its second using.
            SqliteConnection Conexao = new SqliteConnection("Data Source=" + Banco + ";Version=3");
            Conexao.Open();
            using (SqliteCommand Cria = new SqliteCommand("CREATE TABLE IF NOT EXISTS mSU_Table2 (ID TEXT PRIMARY KEY, NOME TEXT, IMAGEM TEXT, TEMP1 TEXT)", Conexao))
                Cria.ExecuteNonQuery();
            SqliteDataAdapter Adaptador = new SqliteDataAdapter("SELECT ID, NOME, IMAGEM, TEMP1 FROM mSU_Table2", Conexao);
            // The builder is not kept, but it attaches to the adapter and supplies the INSERT,
            // UPDATE and DELETE commands that Update needs, derived from the SELECT and its key.
            new SqliteCommandBuilder(Adaptador);
            return Adaptador;
        }

        public int Fill(mSU_DB2DataSet.mSU_Table2DataTable dataTable)
        {
            using (SqliteDataAdapter Adaptador = this.Adaptador())
            using (Adaptador.SelectCommand.Connection)
            {
                // The table is cleared first so that a reload replaces the rows instead of merging
                // them. The return value is the number of rows read.
                dataTable.Clear();
                return Adaptador.Fill(dataTable);
            }
        }

        public int Update(mSU_DB2DataSet.mSU_Table2DataTable dataTable)
        {
            using (SqliteDataAdapter Adaptador = this.Adaptador())
            using (Adaptador.SelectCommand.Connection)
                return Adaptador.Update(dataTable);
        }
    }

    public class TableAdapterManager : Component
    {
        public mSU_Table2TableAdapter mSU_Table2TableAdapter { get; set; }

        /// <summary>
        /// Throws NullReferenceException if the adapter property was never set.
        /// </summary>
        public int UpdateAll(mSU_DB2DataSet dataSet)
        {
            return mSU_Table2TableAdapter.Update(dataSet.mSU_Table2);
        }
    }
}
