/*
 * Each request address is URIbase followed by one of these paths, so URIbase must end with a
 * slash. The paths follow the service's routes, controller then action, with a query string or
 * trailing values added where an option needs them.
 */
using System.Configuration;

namespace Synchronic_World_Console.UTILITIES
{
    /// <summary>
    /// The web service's address, read from App.config, and the paths of its actions. Each path
    /// ends where the handler appends its id or value.
    /// </summary>
    class url
    {
        /// <summary>
        /// Read once, when the class is first used. A missing URIbase key gives null, and null
        /// joined to a path leaves just the path.
        /// </summary>
        public static readonly string URIbase = ConfigurationManager.AppSettings["URIbase"];

        public const string listUser = "User/List";
        public const string addUser = "User/Add";
        public const string updateUser = "User/Update/";
        public const string deleteUser = "User/Delete/";

        public const string listEvent = "Event/List";
        public const string addEvent = "Event/Add";
        public const string updateEvent = "Event/Update/";
        public const string deleteEvent = "Event/Delete/";
        public const string existEvent = "Event/Exists";
        /// <summary>
        /// Put after existEvent; EventController.Exists checks by seconds whenever seconds is
        /// given, and by name otherwise.
        /// </summary>
        public const string existEventByName = "?name=";
        public const string existEventByDate = "?seconds=";
        public const string listEventBetween = "Event/Between/";
        // Appended to listEvent; listEvent alone lists every event.
        public const string listEventByStatus = "?status=";
        public const string listEventByType = "?type=";
        public const string deleteClosedEvents = "Event/DeleteClosed";
        public const string pendingToOpen = "Event/UpdatePending";
        /// <summary>
        /// No trailing slash here: EventController.AddUser takes userId and eventId, so they come
        /// as named query or form values, not as the route's id.
        /// </summary>
        public const string addUserToEvent = "Event/AddUser";
        public const string listEventParticipant = "Event/Participants/";
        public const string listTypeEvent = "Event/Types";
        public const string listStatusEvent = "Event/Statuses";

        public const string listContribution = "Contribution/List";
        public const string addContribution = "Contribution/Add";
        public const string listUserContribution = "Contribution/ByUser/";
        public const string listEventContribution = "Contribution/ByEvent/";
        public const string deleteUserContribution = "Contribution/DeleteByUser/";
        public const string listTypeContribution = "Contribution/Types";
    }
}
