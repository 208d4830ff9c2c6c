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

            Assert.Contains(id + "    " + pseudo + "@example.com    " + pseudo, Menu(1));
        }

        [Fact]
        public void AddUserAsksAgainForAnEmptyNameOrABadMailThenStoresTheUser()
        {
            string pseudo = Unique("add");

            string output = Menu(2, "", pseudo, "not-a-mail", pseudo + "@mail.org");

            Assert.Equal(2, output.Split(new[] { "Wrong Input" }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("ok", output);
            Assert.Equal(1, Count("UserEntities", "\"Pseudo\" = @p0 AND \"Mail\" = @p1", pseudo, pseudo + "@mail.org"));
        }

        [Fact]
        public void UpdateUserChangesNameAndMail()
        {
            int id = NewUser(Unique("old"));
            string pseudo = Unique("new");

            Menu(3, id, pseudo, "new@mail.org");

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
