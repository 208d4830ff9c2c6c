/*
 * Drives menu choices 16 to 20 of the client and checks both the rows it prints and the rows it
 * leaves in the database. The constructor gives each test a fresh user and event. Each test then
 * adds its own contributions straight into the database through Fixture, types menu choices, and
 * either reads the output or counts matching rows.
 */
using System;
using Xunit;
using static SynchronicWorld.Tests.Fixture;

namespace SynchronicWorld.Tests
{
    /// <summary>
    /// The contribution jobs, run from the client's menu against the running service. Contribution
    /// types: 1 Food, 2 Drinks (schema.sql).
    /// </summary>
    public class ContributionJobsTests
    {
        /// <summary>
        /// The accented letters, '&amp;' and '+' have to come back unchanged in the printed rows,
        /// because the row check below compares them exactly.
        /// </summary>
        private readonly string pseudo = Unique("Zoé&user+"), eventName = Unique("Fête+event&");
        private readonly int user, evt;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own user and event and
        /// never sees another test's contributions through them.
        /// </summary>
        public ContributionJobsTests()
        {
            user = NewUser(pseudo);
            evt = NewEvent(eventName, "Open", new DateTime(2030, 1, 1));
        }

        [Fact]
        public void ListContributionsShowsTypeQuantityEventAndUser()
        {
            int id = NewContribution(7, evt, user);

            // A row is the id, type name, quantity, event name and pseudo, joined by four spaces.
            // NewContribution always uses type 1, which the menu prints as Food.
            Assert.Contains(id + "    Food    7    " + eventName + "    " + pseudo, Menu(16));
        }

        [Fact]
        public void AddContributionAsksAgainForANonNumberQuantity()
        {
            // After choice 17 and type 2 (Drinks), the quantity "many" is refused and asked for
            // again. The 4 that follows is then taken as the quantity, and the event and user ids
            // come last.
            string output = Menu(17, 2, "many", 4, evt, user);

            Assert.Contains("Wrong Input", output);
            Assert.Equal(1, Count("ContributionEntities", "\"Quantity\" = 4 AND \"ContributionType_ContributionTypeId\" = 2 AND \"Event_EventId\" = @p0 AND \"User_UserId\" = @p1", evt, user));
        }

        [Fact]
        public void AUsersContributionsOnly()
        {
            int other = NewUser(Unique("other"));
            NewContribution(11, evt, user);
            NewContribution(22, evt, other);

            // Element 1 of the split is the text after the list header, so the earlier menu text
            // is left out. If the header were missing, indexing [1] would throw.
            string list = Menu(18, user).Split(new[] { "# User Contribution list #" }, StringSplitOptions.None)[1];

            // Four spaces on each side match only a quantity column, not digits inside an id or a
            // Unique suffix.
            Assert.Contains("    11    ", list);
            Assert.DoesNotContain("    22    ", list);
        }

        [Fact]
        public void AnEventsContributionsOnly()
        {
            int other = NewEvent(Unique("other"), "Open", new DateTime(2030, 1, 1));
            NewContribution(33, evt, user);
            NewContribution(44, other, user);

            string list = Menu(19, evt).Split(new[] { "# Event Contribution list #" }, StringSplitOptions.None)[1];

            Assert.Contains("    33    ", list);
            Assert.DoesNotContain("    44    ", list);
        }

        [Fact]
        public void DeleteAUsersContributionsKeepsTheOthers()
        {
            int other = NewUser(Unique("other"));
            NewContribution(1, evt, user);
            NewContribution(2, evt, other);

            // Choice 20 takes a user id, and the two counts check that it removes only that user's
            // contributions.
            Menu(20, user);

            Assert.Equal(0, Count("ContributionEntities", "\"User_UserId\" = @p0", user));
            Assert.Equal(1, Count("ContributionEntities", "\"User_UserId\" = @p0", other));
        }
    }
}
