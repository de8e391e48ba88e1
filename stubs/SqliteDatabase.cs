// Stand-in for the SQLite helper that the game ships as an outside plug-in (SqliteDatabase,
// DataTable, DataRow). It opens an in-memory database on Microsoft.Data.Sqlite and fills it by
// running the SQL script at the given path, found beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
    private readonly SqliteConnection connection;

    public SqliteDatabase(string path)
    {
        this.connection = new SqliteConnection("Data Source=:memory:");
        this.connection.Open();
        using (SqliteCommand command = this.connection.CreateCommand())
        {
            command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path));
            command.ExecuteNonQuery();
        }
    }

    public DataTable ExecuteQuery(string sql)
    {
        DataTable table = new DataTable();
        using (SqliteCommand command = this.connection.CreateCommand())
        {
            command.CommandText = sql;
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    DataRow row = new DataRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        object value = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        if (value is long l && l >= int.MinValue && l <= int.MaxValue) value = (int)l;
                        if (value is double d) value = (float)d;
                        row.values[reader.GetName(i)] = value;
                    }
                    table.Rows.Add(row);
                }
            }
        }
        return table;
    }
}

public class DataTable
{
    public List<DataRow> Rows = new List<DataRow>();
}

public class DataRow
{
    internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public object this[string column]
    {
        get { return this.values[column]; }
    }
}
