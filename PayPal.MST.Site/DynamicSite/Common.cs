/*
 * Loads the admin settings XML once and exposes the tables it lists, the language table and the
 * name of the connection string to use. Query and Execute each open a new connection through the
 * provider factory named by that connection string and bind their arguments by position as @p0,
 * @p1 and so on. They close everything before returning. Only values can be parameters, so table
 * and column names go into the SQL text, quoted by Name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace DynamicSite
{
    /// <summary>
    /// A table the admin area edits, with its hooks ("Namespace.Type.Method", separated by ';').
    /// </summary>
    public class TableSettings
    {
        public string Name;
        public string Key;
        public string FormHooks;
        public string ValidationHooks;
        public string AfterSaveHooks;
    }

    /// <summary>
    /// Reads ~/Admin/DynamicSite.config and runs the framework's SQL through ADO.NET, with every
    /// value passed as a parameter (@p0, @p1, ...).
    /// </summary>
    public static class Common
    {
        private static XElement settings;

        private static XElement Settings
        {
            get
            {
                // The parsed file is kept in a static field for the life of the application
                // domain, so later edits to the file are not seen until the application restarts.
                if (settings == null)
                    settings = XElement.Load(HostingEnvironment.MapPath("~/Admin/DynamicSite.config"));
                return settings;
            }
        }

        public static IEnumerable<TableSettings> Tables
        {
            get
            {
                // The query runs again on each enumeration and builds new objects each time. A
                // missing key attribute gives "Id". A missing hook attribute stays null, which
                // RunHooks treats as having no hooks.
                return Settings.Elements("table").Select(t => new TableSettings
                {
                    Name = (string)t.Attribute("name"),
                    Key = (string)t.Attribute("key") ?? "Id",
                    FormHooks = (string)t.Attribute("form"),
                    ValidationHooks = (string)t.Attribute("validation"),
                    AfterSaveHooks = (string)t.Attribute("afterSave")
                });
            }
        }

        public static string LanguageTable
        {
            get { return (string)Settings.Attribute("languages"); }
        }

        /// <summary>
        /// Writes a link to each table's page into the label; pathPrefix goes before "Default.aspx".
        /// </summary>
        public static void AddPagesLink(Label label, string pathPrefix)
        {
            // With pathPrefix "../" and a table "Produto", the label gets <a
            // href="../Default.aspx?table=Produto">Produto</a>, and the links are joined by " | ".
            label.Text = string.Join(" | ", Tables.Select(t =>
                string.Format("<a href=\"{0}Default.aspx?table={1}\">{1}</a>", pathPrefix, t.Name)));
        }

        /// <summary>A table or column name, quoted as standard SQL does.</summary>
        public static string Name(string identifier)
        {
            // For example, Name("Pedido") gives "Pedido" in double quotes. Standard SQL keeps a
            // quoted name case-sensitive.
            return "\"" + identifier + "\"";
        }

        public static DataTable Query(string sql, params object[] values)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = Command(connection, sql, values))
            using (DbDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                // Load reads every row before the using blocks close the reader and the
                // connection, so the returned table stays usable.
                table.Load(reader);
                return table;
            }
        }

        public static int Execute(string sql, params object[] values)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        private static DbConnection Open()
        {
            // If no connection string has the configured name, the indexer gives null and reading
            // ProviderName throws NullReferenceException.
            ConnectionStringSettings connectionString = ConfigurationManager.ConnectionStrings[(string)Settings.Attribute("connectionString")];
            DbConnection connection = DbProviderFactories.GetFactory(connectionString.ProviderName).CreateConnection();
            connection.ConnectionString = connectionString.ConnectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand Command(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // Call Execute("... WHERE \"Id\" = @p0", 5) to bind 5 as @p0. A null becomes
            // DBNull.Value, because ADO.NET treats a null Value as an unset parameter rather than
            // as SQL NULL.
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
