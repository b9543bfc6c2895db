using System;
using System.Data;

namespace AssistantDataProvider
{
    /// <summary>
    /// Cell access and key set-up shared by the typed DataSets' tables and rows.
    /// </summary>
    internal static class RowValues
    {
        /// <summary>
        /// Makes the first column (ID) the primary key; an ID the database assigns counts down from
        /// -1 until the insert brings back the stored one.
        /// </summary>
        internal static void MakeKey(DataTable table, bool databaseAssigned)
        {
            DataColumn id = table.Columns[0];
            if (databaseAssigned)
            {
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
            }
            id.AllowDBNull = false;
            table.PrimaryKey = new DataColumn[] { id };
        }

        internal static string Text(DataRow row, string column)
        {
            return row[column] as string;
        }

        internal static T Value<T>(DataRow row, string column)
        {
            object value = row[column];
            if (value is DBNull)
            {
                throw new StrongTypingException("The value for column '" + column + "' in table '" + row.Table.TableName + "' is DBNull.", null);
            }
            return (T)value;
        }

        internal static void Set(DataRow row, string column, object value)
        {
            row[column] = value ?? DBNull.Value;
        }
    }
}
