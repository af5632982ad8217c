// Unity 用 SQLite ラッパーの代役: Microsoft.Data.Sqlite へ渡す。
// 失敗した文は例外を投げる(呼び出し側が catch する)。SQL の NULL は null で返す。
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

public class SqliteDatabase
{
	private SqliteConnection connection;

	public bool IsConnectionOpen { get { return connection != null; } }

	public void Open(string path)
	{
		connection = new SqliteConnection("Data Source=" + path + ";Pooling=False");
		connection.Open();
	}

	public void Close()
	{
		connection.Close();
		connection = null;
	}

	public DataTable ExecuteQuery(string query)
	{
		DataTable table = new DataTable();
		using (SqliteCommand command = new SqliteCommand(query, connection))
		using (SqliteDataReader reader = command.ExecuteReader())
		{
			while (reader.Read())
			{
				DataRow row = new DataRow();
				for (int i = 0; i < reader.FieldCount; i++)
					row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
				table.Rows.Add(row);
			}
		}
		return table;
	}

	public void ExecuteNonQuery(string query)
	{
		using (SqliteCommand command = new SqliteCommand(query, connection))
			command.ExecuteNonQuery();
	}
}

public class DataRow : Dictionary<string, object>
{
}

public class DataTable
{
	public readonly List<DataRow> Rows = new List<DataRow>();

	public DataRow this[int index] { get { return Rows[index]; } }
}
