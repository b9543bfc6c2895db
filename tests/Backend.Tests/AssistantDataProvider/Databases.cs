using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using AssistantDataProvider;

namespace Backend.Tests.AssistantDataProvider
{
    /// <summary>New SQLite files in a temp folder, made from the schemas shipped with 008.</summary>
    internal static class Databases
    {
        internal static string New(string schemaSql)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + file))
            using (SQLiteCommand command = new SQLiteCommand(schemaSql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
            return file;
        }

        /// <summary>The model database schema, read from 008's schema folder in this checkout.</summary>
        internal static string ModelSchema([CallerFilePath] string here = "")
        {
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "008_AssistantDataProvider", "schema", "mobile_model.sql"));
        }

        /// <summary>
        /// A new order store from the schema in the assembly, with the order store's connection
        /// string set to it as OrderOutbox.Init sets it (without a password: Debian's libsqlite3 has
        /// no encryption).
        /// </summary>
        internal static void NewOrderStore()
        {
            string schema;
            using (StreamReader reader = new StreamReader(typeof(LocalDataSet).Assembly.GetManifestResourceStream("AssistantDataProvider.LocalDataSet.sql")))
            {
                schema = reader.ReadToEnd();
            }
            string file = New(schema);
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(LocalDataSet).Assembly
                .GetType("AssistantDataProvider.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["AssistantDataProviderConnectionString"] = "Data Source=" + file + ";Pooling=true;FailIfMissing=false;DateTimeFormat=Ticks";
        }
    }
}
