using Npgsql;
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// The menu tests share the process-wide console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SynchronicWorld.Tests
{
    /// <summary>
    /// Runs the console client's menu on typed lines against the web service that run.sh test
    /// starts, and reads and writes the test database directly.
    /// </summary>
    static class Fixture
    {
        private static readonly string connectionString = ConfigurationManager.ConnectionStrings["SynchronicWorldContext"].ConnectionString;

        /// <summary>
        /// Types the lines, then 0 to quit, into the client's menu and returns what it printed. A
        /// prompt that asks for more than the lines hold waits for ever, and so fails the test.
        /// </summary>
        public static string Menu(params object[] lines)
        {
            var output = new StringWriter();
            Console.SetIn(new Script(string.Join("\n", lines) + "\n0\n"));
            Console.SetOut(output);
            var program = Task.Run(() => typeof(Synchronic_World_Console.UTILITIES.url).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            Assert.True(program.Wait(TimeSpan.FromSeconds(30)), "the menu asked for more input:\n" + output);
            return output.ToString();
        }

        private class Script : StringReader
        {
            public Script(string text) : base(text) { }

            public override string ReadLine()
            {
                string line = base.ReadLine();
                if (line == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
                return line;
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                var command = new NpgsqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static int NewUser(string pseudo)
        {
            return (int)Scalar("INSERT INTO dbo.\"UserEntities\" (\"Pseudo\", \"Mail\") VALUES (@p0, @p0 || '@example.com') RETURNING \"UserId\"", pseudo);
        }

        /// <summary>
        /// An event in the named status, of type 1 ("Concert") unless another is given.
        /// </summary>
        public static int NewEvent(string name, string status, DateTime date, int type = 1)
        {
            return (int)Scalar("INSERT INTO dbo.\"EventEntities\" (\"Name\", \"Address\", \"Description\", \"Date\", \"EventType_EventTypeId\", \"Status_StatusId\") "
                + "VALUES (@p0, 'Somewhere', 'Something', @p2, @p3, (SELECT \"StatusId\" FROM dbo.\"StatusEntities\" WHERE \"Name\" = @p1)) RETURNING \"EventId\"", name, status, date, type);
        }

        public static int NewContribution(int quantity, int eventId, int userId)
        {
            return (int)Scalar("INSERT INTO dbo.\"ContributionEntities\" (\"Quantity\", \"ContributionType_ContributionTypeId\", \"Event_EventId\", \"User_UserId\") "
                + "VALUES (@p0, 1, @p1, @p2) RETURNING \"ContributionId\"", quantity, eventId, userId);
        }

        public static long Count(string table, string where, params object[] values)
        {
            return (long)Scalar("SELECT count(*) FROM dbo.\"" + table + "\" WHERE " + where, values);
        }
    }
}
