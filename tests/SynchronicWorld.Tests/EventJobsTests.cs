/*
 * Drives menu choices 5 to 15 of the client against the running service and checks what it prints
 * and what it leaves in the database. Each test makes its own users and events with Fixture, and
 * the Unique suffix keeps them apart from rows left by other tests. Several choices can be typed
 * in one run, and the output is then split on a repeated prompt so each part can be checked on its
 * own. Names carry accented letters, '&' and '+' to show that they reach the database and the
 * listings unchanged.
 */
using System;
using Xunit;
using static SynchronicWorld.Tests.Fixture;

namespace SynchronicWorld.Tests
{
    /// <summary>
    /// The event jobs, run from the client's menu against the running service. Types: 1 Concert,
    /// 2 Party, 4 Sport; statuses: 1 Open, 2 Closed, 3 Pending (schema.sql).
    /// </summary>
    public class EventJobsTests
    {
        [Fact]
        public void ListEventsShowsEachEventWithItsTypeAndStatus()
        {
            string name = Unique("list");
            NewEvent(name, "Pending", new DateTime(2030, 1, 2, 3, 4, 0));

            // The name is used as a regular expression, which works because Unique("list") holds
            // only letters and hex digits. The date column is matched with .* so its printed
            // format is not pinned.
            Assert.Matches(name + "    Somewhere    Something    .*    Concert    Pending", Menu(5));
        }

        [Fact]
        public void AddEventStoresTheChosenTypeAndStatus()
        {
            string name = Unique("Fête+add");

            // The date is typed as day-month-year-hour-minute and comes back in the Date column as
            // year-month-day hour:minute. The last two answers are type 2 (Party) and status 3
            // (Pending).
            Assert.Contains("ok", Menu(6, name, "Address", "Jazz & café 100%", "31-12-2031-20-15", 2, 3));
            Assert.Equal(1, Count("EventEntities", "\"Name\" = @p0 AND \"Description\" = 'Jazz & café 100%' AND \"Date\" = '2031-12-31 20:15' AND \"EventType_EventTypeId\" = 2 AND \"Status_StatusId\" = 3", name));
        }

        [Fact]
        public void UpdateEventRewritesEveryField()
        {
            int id = NewEvent(Unique("old"), "Open", new DateTime(2030, 1, 1));
            string name = Unique("Noël & new+");

            // Choice 7 asks for the id first and then every field in the same order as adding
            // does. Type 4 is Sport and status 2 is Closed.
            Assert.Contains("ok", Menu(7, id, name, "New address", "New description", "01-06-2032-09-00", 4, 2));
            Assert.Equal(1, Count("EventEntities", "\"EventId\" = @p0 AND \"Name\" = @p1 AND \"Address\" = 'New address' AND \"Description\" = 'New description' "
                + "AND \"Date\" = '2032-06-01 09:00' AND \"EventType_EventTypeId\" = 4 AND \"Status_StatusId\" = 2", id, name));
        }

        [Fact]
        public void DeleteEventRemovesTheEvent()
        {
            int id = NewEvent(Unique("gone"), "Open", new DateTime(2030, 1, 1));

            Assert.Contains("ok", Menu(8, id));
            Assert.Equal(0, Count("EventEntities", "\"EventId\" = @p0", id));
        }

        [Fact]
        public void FindEventByNameOrByDate()
        {
            string name = Unique("Fête+find&");
            NewEvent(name, "Open", new DateTime(2035, 5, 6, 7, 8, 0));

            // Four searches are typed: by name, by the event's exact minute, by one minute later,
            // and by a name that was never stored.
            string output = Menu(9, name, 9, "06-05-2035-07-08", 9, "06-05-2035-07-09", 9, Unique("none"));

            // A split length of 3 means the text occurs exactly twice, so two searches fail and
            // two succeed.
            Assert.Equal(3, output.Split(new[] { "The Event does not exist" }, StringSplitOptions.None).Length);
            Assert.Equal(3, output.Split(new[] { "The event exist !" }, StringSplitOptions.None).Length);
            // The first success comes before the first failure, which ties the name search to a
            // success.
            Assert.True(output.IndexOf("The event exist !") < output.IndexOf("The Event does not exist"));
        }

        [Fact]
        public void EventsBetweenTwoDates()
        {
            string inside = Unique("in"), after = Unique("after");
            NewEvent(inside, "Open", new DateTime(2036, 3, 1, 10, 0, 0));
            NewEvent(after, "Open", new DateTime(2036, 3, 1, 10, 1, 0));

            // The inside event sits exactly on the upper bound and the after event one minute past
            // it, so the upper bound is kept and nothing beyond it.
            string output = Menu(10, "01-03-2036-09-00", "01-03-2036-10-00");

            Assert.Contains(inside, output);
            Assert.DoesNotContain(after, output);
        }

        [Fact]
        public void EventsByStatusOrByTypeAndNoneWhenNeitherIsChosen()
        {
            string closedConcert = Unique("closed"), openSport = Unique("sport");
            NewEvent(closedConcert, "Closed", new DateTime(2030, 1, 1));
            NewEvent(openSport, "Open", new DateTime(2030, 1, 1), 4);

            // Choice 11 is run three times: by status with 2 (Closed), by type with 4 (Sport), and
            // with the unknown answer "x". Splitting on the "Search by" prompt puts each search's
            // output in elements 1 to 3.
            string[] searches = Menu(11, 1, 2, 11, 2, 4, 11, "x").Split(new[] { "Search by" }, StringSplitOptions.None);

            Assert.Contains(closedConcert, searches[1]);
            Assert.DoesNotContain(openSport, searches[1]);
            Assert.Contains(openSport, searches[2]);
            Assert.DoesNotContain(closedConcert, searches[2]);
            Assert.Contains("I don't understand", searches[3]);
            Assert.DoesNotContain(closedConcert, searches[3]);
            Assert.DoesNotContain(openSport, searches[3]);
        }

        [Fact]
        public void DeleteClosedEventsKeepsTheOthers()
        {
            int closed = NewEvent(Unique("closed"), "Closed", new DateTime(2030, 1, 1));
            int open = NewEvent(Unique("open"), "Open", new DateTime(2030, 1, 1));

            // Choice 12 acts on every closed event in the database, but only the two events made
            // here are checked.
            Menu(12);

            Assert.Equal(0, Count("EventEntities", "\"EventId\" = @p0", closed));
            Assert.Equal(1, Count("EventEntities", "\"EventId\" = @p0", open));
        }

        [Fact]
        public void PendingEventsBecomeOpen()
        {
            int pending = NewEvent(Unique("pending"), "Pending", new DateTime(2030, 1, 1));

            Menu(13);

            // Status 1 is Open.
            Assert.Equal(1, Count("EventEntities", "\"EventId\" = @p0 AND \"Status_StatusId\" = 1", pending));
        }

        [Fact]
        public void AddUserToAnEventOnlyWhenItIsOpen()
        {
            int user = NewUser(Unique("guest"));
            int open = NewEvent(Unique("open"), "Open", new DateTime(2030, 1, 1));
            int closed = NewEvent(Unique("closed"), "Closed", new DateTime(2030, 1, 1));

            // Adding the user to the closed event must leave no link row, while adding the same
            // user to the open event must store one.
            Menu(14, user, open, 14, user, closed);

            Assert.Equal(1, Count("UserEntityEventEntities", "\"UserEntity_UserId\" = @p0 AND \"EventEntity_EventId\" = @p1", user, open));
            Assert.Equal(0, Count("UserEntityEventEntities", "\"UserEntity_UserId\" = @p0 AND \"EventEntity_EventId\" = @p1", user, closed));
        }

        [Fact]
        public void ParticipantsOfAnOpenEventAndNoneOfAClosedOne()
        {
            string pseudo = Unique("guest");
            int user = NewUser(pseudo);
            int open = NewEvent(Unique("open"), "Open", new DateTime(2030, 1, 1));
            int closed = NewEvent(Unique("closed"), "Closed", new DateTime(2030, 1, 1));
            // Both link rows are inserted directly, in the table's column order (user, then
            // event), so the closed event does have a participant stored.
            Scalar("INSERT INTO dbo.\"UserEntityEventEntities\" VALUES (@p0, @p1), (@p0, @p2)", user, open, closed);

            string[] lists = Menu(15, open, 15, closed).Split(new[] { "Choose the event" }, StringSplitOptions.None);

            Assert.Contains(user + "    " + pseudo + "@example.com    " + pseudo, lists[1]);
            // The closed event's list reports no participants even though a link row exists, so
            // participants are listed only for an open event.
            Assert.Contains("There are no participants for this event", lists[2]);
        }
    }
}
