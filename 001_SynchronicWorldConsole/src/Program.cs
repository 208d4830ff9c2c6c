/*
 * Each menu choice picks one handler of Users, Events or Contribution and passes it a full
 * address: URIbase joined to one path of url. The handler returns an object, which the loop prints
 * when it is not null. Only the last choice carries over between turns, and it decides whether the
 * loop runs again.
 */
using Synchronic_World_Console.FONCTION;
using Synchronic_World_Console.UTILITIES;
using System;

namespace Synchronic_World_Console
{
    /// <summary>
    /// The console client's start: a text menu over the handlers of FONCTION. It prints what each
    /// handler returns and shows the menu again until the user quits (0, or the end of input).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Declared outside the loop so that the while condition can read the last choice.
            string choice;
            do
            {
                Console.WriteLine("\n # SYNCHRONIC WORLD # \n");
                Console.WriteLine(" 1- List users\n 2- Add a user\n 3- Update a user\n 4- Delete a user");
                Console.WriteLine(" 5- List events\n 6- Add an event\n 7- Update an event\n 8- Delete an event");
                Console.WriteLine(" 9- Find an event by name or date\n 10- Events between two dates\n 11- Events by status or type");
                Console.WriteLine(" 12- Delete closed events\n 13- Open the pending events\n 14- Add a user to an event\n 15- An event's participants");
                Console.WriteLine(" 16- List contributions\n 17- Add a contribution\n 18- A user's contributions\n 19- An event's contributions\n 20- Delete a user's contributions");
                Console.WriteLine(" 0- Quit");
                // Console.ReadLine gives null once input ends, as when redirected input runs out,
                // and the loop treats that like 0.
                choice = Console.ReadLine();
                // Reset on each turn so that an unknown choice or a quit does not print the
                // previous answer again.
                object result = null;
                switch (choice)
                {
                    case "1": result = Users.listUsers(url.URIbase + url.listUser); break;
                    case "2": result = Users.addUser(url.URIbase + url.addUser); break;
                    case "3": result = Users.updateUser(url.URIbase + url.updateUser); break;
                    // For the paths that end in a slash, the id goes after the slash, where the
                    // service's {controller}/{action}/{id} route reads it. For example,
                    // User/Delete/3 calls UserController.Delete with id 3.
                    case "4": result = Users.deleteUser(url.URIbase + url.deleteUser); break;
                    case "5": result = Events.listEvents(url.URIbase + url.listEvent); break;
                    case "6": result = Events.addEvent(url.URIbase + url.addEvent); break;
                    case "7": result = Events.updateEvent(url.URIbase + url.updateEvent); break;
                    case "8": result = Events.deleteEvent(url.URIbase + url.deleteEvent); break;
                    case "9": result = Events.ifEventExist(url.URIbase + url.existEvent); break;
                    // The service's Between route reads the two bounds as the next two path
                    // segments, so Event/Between/100/200 gives a = 100 and b = 200.
                    case "10": result = Events.listEventBetween(url.URIbase + url.listEventBetween); break;
                    // Option 11 reuses the plain list path. With ?status= or ?type= and a name
                    // after it, EventController.List filters; with neither, it lists all events.
                    case "11": result = Events.listEventByTypeOrStatus(url.URIbase + url.listEvent); break;
                    case "12": result = Events.deleteCloseEvents(url.URIbase + url.deleteClosedEvents); break;
                    case "13": result = Events.pendingToOpen(url.URIbase + url.pendingToOpen); break;
                    case "14": result = Events.addPerson(url.URIbase + url.addUserToEvent); break;
                    case "15": result = Events.listEventParticipant(url.URIbase + url.listEventParticipant); break;
                    case "16": result = Contribution.listContribution(url.URIbase + url.listContribution); break;
                    case "17": result = Contribution.addContribution(url.URIbase + url.addContribution); break;
                    case "18": result = Contribution.listUserContribution(url.URIbase + url.listUserContribution); break;
                    case "19": result = Contribution.listEventContribution(url.URIbase + url.listEventContribution); break;
                    case "20": result = Contribution.deleteUserContribution(url.URIbase + url.deleteUserContribution); break;
                    // Quitting and end of input leave result null, and the while condition then
                    // ends the loop.
                    case "0": case null: break;
                    default: Console.WriteLine("I don't understand. Please renew your action."); break;
                }
                // Console.WriteLine(object) prints a string as it is and any other object as its
                // ToString().
                if (result != null)
                {
                    Console.WriteLine(result);
                }
            } while (choice != "0" && choice != null);
        }
    }
}
