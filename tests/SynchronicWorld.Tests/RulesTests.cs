/*
 * Checks the pieces the menu jobs rest on, mostly outside the menu. These are the client's Users,
 * Events and Contribution helpers that validate typed names, dates and ids; the EventService
 * singleton, called in this process against the test database; and the session check of
 * ConnexionCheckAttribute. Helpers that read the console get their input from a StringReader and
 * write to a StringWriter, so nothing waits on a real console. The session check runs inside a
 * separate application domain and hands its two results back through that domain's data slots.
 */
using Synchronic_World.Models.Entities;
using Synchronic_World.Service;
using Synchronic_World.Utilities;
using Synchronic_World_Console.FONCTION;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Xunit;
using static SynchronicWorld.Tests.Fixture;

namespace SynchronicWorld.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the menu, the client's checks of what is typed, EventService's
    /// branches (on the test database, in this process) and the session check.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void AChoiceNotOnTheMenuIsSaidAndTheMenuComesBack()
        {
            // The choice 99 is not on the menu, and after it the scripted 0 quits.
            string output = Menu(99);

            Assert.Contains("I don't understand", output);
            // A split length of 3 means two banners: the first menu and the one shown again after
            // the error. Quitting prints no further banner.
            Assert.Equal(3, output.Split(new[] { "# SYNCHRONIC WORLD #" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void NamesTextsAndMails()
        {
            Assert.False(Users.isNameValid(""));
            Assert.False(Users.isNameValid(null));
            Assert.True(Users.isNameValid("bob"));
            // A single space counts as text, so only empty or null input is refused, not blank
            // input.
            Assert.True(Events.isTextValid(" "));
            Assert.False(Events.isTextValid(""));
            Assert.True(Contribution.isTextValid(" "));
            Assert.False(Contribution.isTextValid(null));
            Assert.True(Users.isEmailValid("first.last+tag@mail.example.org"));
            // The mail rules refuse a domain with no dot, a missing '@' and a doubled '@'.
            Assert.False(Users.isEmailValid("bob@mail"));
            Assert.False(Users.isEmailValid("bob.mail.org"));
            Assert.False(Users.isEmailValid("bob@@mail.org"));
        }

        [Fact]
        public void DatesAreDayMonthYearHourMinuteInUtc()
        {
            // Events and Contribution each have their own copy of the date check, and both must
            // follow the same rules.
            foreach (Func<string, Tuple<bool, DateTime>> isDateValid in new Func<string, Tuple<bool, DateTime>>[] { Events.isDateValid, Contribution.isDateValid })
            {
                // The check's output goes to a throwaway writer so it does not mix with other
                // output.
                Console.SetOut(new StringWriter());
                // DateTime equality ignores Kind, so the tuple comparison alone cannot prove UTC,
                // and the next line checks Kind on its own.
                Assert.Equal(Tuple.Create(true, new DateTime(2015, 12, 25, 18, 30, 0, DateTimeKind.Utc)), isDateValid("25-12-2015-18-30"));
                Assert.Equal(DateTimeKind.Utc, isDateValid("25-12-2015-18-30").Item2.Kind);
                // The date is refused when it is in year-first order, when the month is 13, and
                // when the minute is missing.
                Assert.False(isDateValid("2015-12-25").Item1);
                Assert.False(isDateValid("25-13-2015-18-30").Item1);
                Assert.False(isDateValid("25-12-2015-18").Item1);
            }
        }

        [Fact]
        public void DatesGiveTheirSecondsSince1970AfterABadOneIsAskedAgain()
        {
            foreach (Func<string, string> getDate in new Func<string, string>[] { Events.getDate, Contribution.getDate })
            {
                // "tomorrow" is refused and the prompt reads again. The second line is accepted
                // and returned as seconds since 1970 in UTC, text 1451068200.
                Console.SetIn(new StringReader("tomorrow\n25-12-2015-18-30\n"));
                Console.SetOut(new StringWriter());
                Assert.Equal("1451068200", getDate("Date:"));
            }
        }

        [Fact]
        public void IdsMustBeNumbersOfTheShownList()
        {
            var shown = new List<int> { 3, 5 };
            foreach (Func<List<int>, string, bool> isIdValid in new Func<List<int>, string, bool>[] { Events.isIdValid, Contribution.isIdValid })
            {
                Assert.True(isIdValid(shown, "5"));
                Assert.False(isIdValid(shown, "4"));
                Assert.False(isIdValid(shown, "five"));
                // A null id gives false rather than an exception.
                Assert.False(isIdValid(shown, null));
            }
            foreach (Func<string, int> getId in new Func<string, int>[] { Events.getId, Contribution.getId })
            {
                // "x" is not a number and 99999999999 is above int's maximum of 2147483647, so
                // both are read again. The negative -7 is accepted as it stands.
                Console.SetIn(new StringReader("x\n99999999999\n-7\n"));
                Console.SetOut(new StringWriter());
                Assert.Equal(-7, getId("Id:"));
            }
        }

        [Fact]
        public void ExistsByDateMatchesTheDatesSecondsOnly()
        {
            var date = new DateTime(2033, 3, 3, 3, 3, 0);
            NewEvent(Unique("date"), "Open", date);
            // Seconds since 1970 of the stored minute, the same unit EventService's Exists and
            // GetBetween take.
            long seconds = (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;

            Assert.True(EventService.getInstance().Exists(seconds));
            // One second later or one minute earlier finds nothing, so the match is on the exact
            // second, not a rounded minute.
            Assert.False(EventService.getInstance().Exists(seconds + 1));
            Assert.False(EventService.getInstance().Exists(seconds - 60));
        }

        [Fact]
        public void BetweenKeepsBothBounds()
        {
            string name = Unique("bound");
            var date = new DateTime(2034, 4, 4, 4, 4, 0);
            NewEvent(name, "Open", date);
            long seconds = (long)(date - new DateTime(1970, 1, 1)).TotalSeconds;
            // Other tests' events may fall in the same range, so this looks for this test's event
            // by its name.
            Func<long, long, bool> found = (a, b) => EventService.getInstance().GetBetween(a, b).Any(e => e.Name == name);

            // Both bounds are inclusive, whether equal to the event's second or a minute away on
            // either side. One second off either side misses it, and a reversed range finds
            // nothing.
            Assert.True(found(seconds, seconds));
            Assert.True(found(seconds - 60, seconds));
            Assert.True(found(seconds, seconds + 60));
            Assert.False(found(seconds + 1, seconds + 60));
            Assert.False(found(seconds - 60, seconds - 1));
            Assert.False(found(seconds + 60, seconds - 60));
        }

        [Fact]
        public void AddUserNeedsAUserAndAnOpenEvent()
        {
            int user = NewUser(Unique("guest"));
            int open = NewEvent(Unique("open"), "Open", new DateTime(2030, 1, 1));
            int pending = NewEvent(Unique("pending"), "Pending", new DateTime(2030, 1, 1));

            // The pending event and the unknown user -1 both give "error". The count below then
            // shows that only the open event gave this user a link row.
            Assert.Equal("error", EventService.getInstance().AddUser(user, pending));
            Assert.Equal("error", EventService.getInstance().AddUser(-1, open));
            Assert.Equal("ok", EventService.getInstance().AddUser(user, open));
            Assert.Equal(1, Count("UserEntityEventEntities", "\"UserEntity_UserId\" = @p0", user));
        }

        [Fact]
        public void ConnexionCheckLetsInOnlyASessionHoldingAUser()
        {
            // Once a request context is made, System.Web takes over the configuration of its
            // application domain, so the check runs in a domain of its own.
            AppDomain web = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The callback runs in the new domain and leaves its two results under
                // "authorized" there.
                web.DoCallBack(CheckSession);
                Assert.Equal(new[] { false, true }, (bool[])web.GetData("authorized"));
            }
            finally
            {
                // The domain is unloaded in the finally block even when the callback or the
                // assertion throws.
                AppDomain.Unload(web);
            }
        }

        // Without, then with a user in session.
        private static void CheckSession()
        {
            // The attribute traces through System.Diagnostics, whose settings must be read first.
            System.Diagnostics.Debug.WriteLine("session check");
            // A bare request to the local root, with no file name or query.
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // A new in-process session with cookies, a 20-minute timeout and write access is
            // attached, so context.Session is available to the check.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // Any code that reads HttpContext.Current in this domain now sees the same context the
            // check is given.
            HttpContext.Current = context;
            var check = new SessionCheck();

            bool withoutUser = check.Authorizes(new HttpContextWrapper(context));
            // The session starts empty, and only now does it hold a UserEntity under "user" for
            // the second check.
            context.Session["user"] = new UserEntity();
            AppDomain.CurrentDomain.SetData("authorized", new[] { withoutUser, check.Authorizes(new HttpContextWrapper(context)) });
        }

        /// <summary>
        /// Exposes the protected AuthorizeCore so it can be called directly on a context.
        /// </summary>
        private class SessionCheck : ConnexionCheckAttribute
        {
            public bool Authorizes(HttpContextBase httpContext)
            {
                return AuthorizeCore(httpContext);
            }
        }
    }
}
