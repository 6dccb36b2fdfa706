/*
 * Gives every test class a freshly loaded database and helpers around it. The constructor finds
 * db/ixlelin.sql and runs the whole script through Exec, so each test starts from the same rows.
 * Exec and Scalar each open their own short connection under the connection string that
 * ZZGeneral.DbName names. Model hands out a writable model and records its context in a static
 * list, which Dispose closes and empties after the test. The assembly attribute makes tests run
 * one at a time, because they all share that list and the one database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserPanel.Tests
{
    /// <summary>The test database: reloaded from db/ixlelin.sql before each test.</summary>
    public abstract class DbTest : IDisposable
    {
        private static readonly List<StreamContext> Contexts = new List<StreamContext>();

        protected DbTest()
        {
            // Climbs one directory per pass until a folder with db/ixlelin.sql is found, so tests
            // can run from any build folder beneath it.
            string dir = Directory.GetCurrentDirectory();
            while (!File.Exists(Path.Combine(dir, "db", "ixlelin.sql"))) dir = Path.GetDirectoryName(dir);
            Exec(File.ReadAllText(Path.Combine(dir, "db", "ixlelin.sql")));
        }

        protected static void Exec(string sql)
        {
            // Each call commits on its own connection, apart from any model's context.
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[ZZGeneral.DbName()].ConnectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }

        protected static object Scalar(string sql)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings[ZZGeneral.DbName()].ConnectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection)) return command.ExecuteScalar();
            }
        }

        /// <summary>Ends what a test left open, as the screen's finally block does.</summary>
        public void Dispose()
        {
            // Closes every context Model handed out during this test, then empties the list for
            // the next one.
            Contexts.ForEach(c => c.Close());
            Contexts.Clear();
        }

        /// <summary>The model joined as UID02154AUI joins it, in a writable context.</summary>
        protected static UID02154AM Model(string logon = "DEMO")
        {
            UID02154AM model = new UID02154AM();
            model.Trans = new StreamContext(ZZGeneral.DbName());
            model.Trans.Writeable = true;
            Contexts.Add(model.Trans);
            model.ZZLiveBlock = logon;
            model.ZZLOGON_ID = logon;
            model.Initialize();
            return model;
        }
    }
}
