/*
 * Drives menu choices 1 to 4 of the client and checks the printed list and the stored user rows.
 * The list test also calls the service's list address directly, many times at once.
 */
using Synchronic_World_Console.UTILITIES;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;
using static SynchronicWorld.Tests.Fixture;

namespace SynchronicWorld.Tests
{
    /// <summary>
    /// The user jobs, run from the client's menu against the running service.
    /// </summary>
    public class UserJobsTests
    {
        [Fact]
        public void ListUsersShowsEachUser()
        {
            string pseudo = Unique("list");
            int id = NewUser(pseudo);

            // A user row is the id, the mail and the pseudo, joined by four spaces. NewUser builds
            // the mail from the pseudo.
            Assert.Contains(id + "    " + pseudo + "@example.com    " + pseudo, Menu(1));
            // Lists asked for at the same time all answer.
            var lists = Enumerable.Range(0, 30).Select(i => Task.Run(() => new WebClient().DownloadString(url.URIbase + url.listUser))).ToArray();
            // Result waits for each of the thirty concurrent downloads and rethrows any failure,
            // so every answer must arrive and hold the new user.
            Assert.All(lists, list => Assert.Contains(pseudo, list.Result));
        }

        [Fact]
        public void AddUserAsksAgainForAnEmptyNameOrABadMailThenStoresTheUser()
        {
            string pseudo = Unique("Zoé+Amélie&"), mail = Unique("zoe+") + "@mail.org";

            // The empty name and "not-a-mail" are each refused and asked for again before the
            // valid values are accepted.
            string output = Menu(2, "", pseudo, "not-a-mail", mail);

            // A split length minus one counts the occurrences, so exactly two "Wrong Input"
            // messages must appear.
            Assert.Equal(2, output.Split(new[] { "Wrong Input" }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("ok", output);
            Assert.Equal(1, Count("UserEntities", "\"Pseudo\" = @p0 AND \"Mail\" = @p1", pseudo, mail));
        }

        [Fact]
        public void UpdateUserChangesNameAndMail()
        {
            int id = NewUser(Unique("old"));
            string pseudo = Unique("René+Anaïs & ");

            Menu(3, id, pseudo, "new@mail.org");

            // The pseudo ends in a space, and the exact match shows it is stored as typed.
            Assert.Equal(1, Count("UserEntities", "\"UserId\" = @p0 AND \"Pseudo\" = @p1 AND \"Mail\" = 'new@mail.org'", id, pseudo));
        }

        [Fact]
        public void DeleteUserRemovesTheUser()
        {
            int id = NewUser(Unique("gone"));

            Assert.Contains("ok", Menu(4, id));
            Assert.Equal(0, Count("UserEntities", "\"UserId\" = @p0", id));
        }
    }
}
