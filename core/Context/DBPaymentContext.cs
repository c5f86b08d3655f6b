/*
 * The kiosk's payment database on SQLite: one table of payment parameters, created when missing.
 */
using System;
using Interfaces.DB;
using Microsoft.Data.Sqlite;

namespace Dispatcher.Context
{
    public class DBPaymentContext : IDBPaymentContext
    {
        private readonly string _connectionString;

        public DBPaymentContext(string path)
        {
            // The path goes in as DataSource through the builder. Only the string is kept: each
            // Execute opens its own connection from it.
            _connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();

            // Runs in the constructor so the table exists before any insert. IF NOT EXISTS lets an
            // existing file be opened again. The table has no key, so every insert adds a row, and
            // a PayId and Name pair may repeat.
            Execute("CREATE TABLE IF NOT EXISTS PaymentParams (PayId INTEGER NOT NULL, Name TEXT NOT NULL, Value TEXT)");
        }

        public void InsertPaymentParam(long payId, string name, string value)
        {
            // A null value is passed as DBNull.Value so the row stores SQL NULL. The cast to
            // object lets ?? combine a string with DBNull.
            Execute("INSERT INTO PaymentParams (PayId, Name, Value) VALUES ($payId, $name, $value)",
                ("$payId", payId), ("$name", name), ("$value", (object) value ?? DBNull.Value));
        }

        /// <summary>
        /// Opens and disposes a connection per call, so none stays open between inserts. Values are
        /// bound as named parameters rather than written into the SQL text.
        /// </summary>
        private void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var connection = new SqliteConnection(_connectionString))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;

                    foreach (var parameter in parameters)
                    {
                        command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                    }

                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
