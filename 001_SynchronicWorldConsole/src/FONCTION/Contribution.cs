/*
 * A console front end for contribution records on a REST service. The list methods download a JSON
 * body with WebClient and hand it to displayContribution, which prints it as a table.
 * addContribution builds a ContributionDto from a series of prompts. Each of its type, event and
 * user pickers downloads its own reference list, prints it, loops until one of the listed IDs is
 * typed, and returns that entry's name rather than its ID. The DTO is turned into JSON by
 * JsonHelper, sent as a form field and POSTed. The per-user and per-event methods print the
 * candidates, read an integer and append it to the given URI.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Synchronic_World_Console.DTO;
using Synchronic_World_Console.UTILITIES;

namespace Synchronic_World_Console.FONCTION
{
    class Contribution
    {
        /// <summary>
        /// Reads the whole response into a string before printing. It returns true whenever it
        /// returns, because a failed request surfaces as an exception from OpenRead rather than as
        /// false.
        /// </summary>
        public static bool listContribution(string uri)
        {
            WebClient client = new WebClient();
            client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream = client.OpenRead(uri);
            StreamReader reader = new StreamReader(stream);
            //transforme le flux en chaine
            String content = reader.ReadToEnd();

            Console.WriteLine("\n # Contribution list # \n");
            displayContribution(content);

            stream.Close();
            reader.Close();

            return true;
        }

        /// <summary>
        /// The prompts run in a fixed order: type, quantity, event, then user. Each picker makes
        /// its own GET request, so the reference lists are fetched fresh for every contribution
        /// added.
        /// </summary>
        public static bool addContribution(string uri)
        {
            ContributionDto contribution = new ContributionDto();
            Console.WriteLine("\n # Add Contribution # \n");
            contribution.type = setContributionType();
            // getId is reused for the quantity, so any Int32 is accepted here, including zero and
            // negative values.
            contribution.Quantity = getId("Quantity : ");
            contribution.Event = setContributionEvent();
            contribution.User = setContributionUser();

            //on crée l'objet permettant d'appeler notre API REST avec la méthode POST
            WebClient client = new WebClient();
            
            //on crée la chaine qui va être envoyée via le post
            string data = "contribution=" + Uri.EscapeDataString(JsonHelper.getInstance().getJsonFromObject(contribution,typeof(ContributionDto)));
            //on transforme la chaine en tableau de byte
            byte[] postArray = Encoding.ASCII.GetBytes(data);

            Console.WriteLine("Adding contribution...");
            //on fixe les entêtes
            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            // UploadData without a method name sends a POST. The JSON was run through
            // Uri.EscapeDataString, so the form body is pure ASCII and the ASCII encoding above
            // keeps every character. The response body is discarded.
            client.UploadData(uri, postArray);
            return true;
        }


        /// <summary>
        /// The users are listed only for reference. The typed ID is not checked against them, and
        /// it is appended as decimal text to the end of uri, so uri must already end where the ID
        /// belongs (for example ID 7 turns "…/" into "…/7").
        /// </summary>
        public static bool listUserContribution(string uri)
        {
            Console.WriteLine("\n # List User Contributions # \n");
            Users.listUsers(url.URIbase+ url.listUser);
            int id = getId("\n Enter the user ID : ");

            uri+= id;

            
            WebClient client = new WebClient();
            client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream = client.OpenRead(uri);
            StreamReader reader = new StreamReader(stream);
            //transforme le flux en chaine
            String content = reader.ReadToEnd();

            Console.WriteLine("\n # User Contribution list # \n");
            displayContribution(content);


            stream.Close();
            reader.Close();

            return true;
        }

        /// <summary>
        /// Works the same way as listUserContribution, but lists events and appends the event ID.
        /// Any integer is accepted without checking it against the printed list.
        /// </summary>
        public static bool listEventContribution(string uri)
        {
            Console.WriteLine("\n # List Event Contributions # \n");
            Events.listEvents(url.URIbase + url.listEvent);
            int id = getId("\n Enter the Event ID : ");

            uri += id;


            WebClient client = new WebClient();
            client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream = client.OpenRead(uri);
            StreamReader reader = new StreamReader(stream);
            //transforme le flux en chaine
            String content = reader.ReadToEnd();

            Console.WriteLine("\n # Event Contribution list # \n");
            displayContribution(content);


            stream.Close();
            reader.Close();

            return true;
        }


        /// <summary>
        /// The POST body is the literal word "delete" and the target is uri with the user ID
        /// appended.
        /// </summary>
        public static bool deleteUserContribution(string uri)
        {

            Console.WriteLine("\n # Delete User Contributions # \n");
            Users.listUsers(url.URIbase + url.listUser);
            int id = getId("\n Enter the user ID : ");
            uri += id;

            WebClient client = new WebClient();
            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] postArray = Encoding.ASCII.GetBytes("delete");
            client.UploadData(uri, postArray);

            // This message is printed once UploadData returns. An HTTP error status makes
            // WebClient throw first, so the message is not reached in that case.
            Console.WriteLine("All contribution for the user #"+ id + " have been deleted.");

            return true;
        }

        /// <summary>
        /// The body "no contribution found" is recognised only by an exact, case-sensitive match.
        /// Any other body is parsed as a JSON list of contributions.
        /// </summary>
        public static bool displayContribution(string content)
        {
            if(content == "no contribution found")
            {
                Console.WriteLine(content);
            }
            else
            {
                Console.WriteLine("ID---TYPE----QUANTITY------EVENT--------USER");
                List<ContributionDto> contributions = ContributionDto.getContributionsFromJson(content);
                foreach (ContributionDto p in contributions)
                {
                    // Each column is followed by four spaces, so the rows only loosely line up
                    // with the header.
                    Console.Write(p.ContributionId + "    ");
                    Console.Write(p.type + "    ");
                    Console.Write(p.Quantity + "    ");
                    Console.Write(p.Event + "    ");
                    Console.Write(p.User + "    ");
                    Console.WriteLine();

                }
            }
            return true;
        }

        /// <summary>
        /// ID_CTypes and NAME_CTypes are parallel lists: position i in both describes the same
        /// type. That lets the chosen ID be mapped back to its name.
        /// </summary>
        public static string setContributionType()
        {
            WebClient client2 = new WebClient();
            client2.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream2 = client2.OpenRead(url.URIbase + url.listTypeContribution);
            StreamReader reader2 = new StreamReader(stream2);
            //transforme le flux en chaine
            String content2 = reader2.ReadToEnd();

            Console.WriteLine("\n # Contribution Type # \n");
            Console.WriteLine("ID---NAME");
            List<ContributionTypeDto> Ctypes = ContributionTypeDto.getContributionsTypeFromJson(content2);
            List <int> ID_CTypes= new List<int>();
            List<string> NAME_CTypes = new List<string>();
            foreach (ContributionTypeDto p in Ctypes)
            {
                Console.Write(p.ContributionTypeId + "    ");
                Console.Write(p.Name + "    ");
                Console.WriteLine();
                ID_CTypes.Add(p.ContributionTypeId);
                NAME_CTypes.Add(p.Name);
            }
            stream2.Close();
            reader2.Close();

            //identification of the typeId
            bool validID = false;
            string ContributionTypeID = "0";
            // There is no way to cancel this loop; it repeats until a listed ID is entered.
            while (validID == false)
            {
                Console.WriteLine("Type the Contribution type ID : ");
                ContributionTypeID = Console.ReadLine();
                validID = isIdValid(ID_CTypes, ContributionTypeID);
                if (validID == false)
                {
                    Console.WriteLine("Wrong Input");

                }
            }

            // Parse cannot fail at this point because isIdValid has already parsed the same text.
            // For example, with types {3,"Food"} and {5,"Money"}, typing 5 gives IndexOf(5) = 1
            // and returns "Money". If an ID appears twice, IndexOf picks the first match.
            return NAME_CTypes[ID_CTypes.IndexOf(Int32.Parse(ContributionTypeID))];
        }

        /// <summary>
        /// Prints every event field, but only EventId and Name go into the parallel lists, so the
        /// event's name is what ends up on the contribution.
        /// </summary>
        public static string setContributionEvent()
        {
            WebClient client2 = new WebClient();
            client2.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream2 = client2.OpenRead(url.URIbase + url.listEvent);
            StreamReader reader2 = new StreamReader(stream2);
            //transforme le flux en chaine
            String content2 = reader2.ReadToEnd();

            Console.WriteLine("\n # Events # \n");
            Console.WriteLine("ID---NAME");
            List<EventDto> Events = EventDto.getEventsFromJson(content2);

            List<int> ID_events = new List<int>();
            List<string> Name_Events = new List<string>();

            foreach (EventDto p in Events)
            {
                Console.Write(p.EventId + "    ");
                Console.Write(p.Name + "    ");
                Console.Write(p.Address + "    ");
                Console.Write(p.Description + "    ");
                Console.Write(p.Date + "    ");
                Console.Write(p.EventType + "    ");
                Console.Write(p.Status);
                Console.WriteLine();
                ID_events.Add(p.EventId);
                Name_Events.Add(p.Name);
            }
            stream2.Close();
            reader2.Close();

            //identification of the eventId
            bool validEventID = false;
            string EventID = "0";
            while (validEventID == false)
            {
                Console.WriteLine("Type the Event ID : ");
                EventID = Console.ReadLine();
                validEventID = isIdValid(ID_events, EventID);
                if (validEventID == false)
                {
                    Console.WriteLine("Wrong Input");

                }
            }

            return Name_Events[ID_events.IndexOf(Int32.Parse(EventID))];
        }

        /// <summary>
        /// Returns the user's Pseudo, not the mail or the ID, at the index matching the typed
        /// UserId.
        /// </summary>
        public static string setContributionUser()
        {
            WebClient client2 = new WebClient();
            client2.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            Stream stream2 = client2.OpenRead(url.URIbase + url.listUser);
            StreamReader reader2 = new StreamReader(stream2);
            //transforme le flux en chaine
            String content2 = reader2.ReadToEnd();

            Console.WriteLine("\n # Users # \n");
            Console.WriteLine("ID------EMAIL---------------PSEUDO------");
            List<UserDto> Users = UserDto.getUsersFromJson(content2);
            List<int> ID_user = new List<int>();
            List<string> Pseudo_user = new List<string>();
            foreach (UserDto p in Users)
            {
                Console.Write(p.UserId + "    ");
                Console.Write(p.Mail + "    ");
                Console.Write(p.Pseudo);
                Console.WriteLine();
                ID_user.Add(p.UserId);
                Pseudo_user.Add(p.Pseudo);
            }
            stream2.Close();
            reader2.Close();

            //identification of the userId
            bool validID = false;
            string UserID = "0";
            while (validID == false)
            {
                Console.WriteLine("Type the User ID : ");
                UserID = Console.ReadLine();
                validID = isIdValid(ID_user, UserID);
                if (validID == false)
                {
                    Console.WriteLine("Wrong Input");

                }
            }

            return Pseudo_user[ID_user.IndexOf(Int32.Parse(UserID))];
        }

        //control if there is text in the string
        public static bool isTextValid(string name)
        {
            // Only null and "" are rejected; a whitespace-only string counts as valid.
            if (name != null && name != "")
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        //control if the string is an ID contained in the list
        public static bool isIdValid(List<int> liste, string idType)
        {
            // Input that is non-numeric, out of Int32 range or null (ReadLine at end of input)
            // makes Parse throw, and the catch turns every such case into false.
            try
            {
                int typeId = Int32.Parse(idType);
                int index = liste.IndexOf(typeId);
                if (index < 0)
                {
                    return false;
                }

                return true;

            }
            catch
            {
                return false;
            }
        }

        public static Tuple<bool, DateTime> isDateValid(string date)
        {
            try
            {
                // Expects five dash-separated parts in the order DD-MM-YYYY-HH-MM. For example,
                // "25-12-2020-14-30" becomes 2020-12-25 14:30:00 UTC. Parts beyond the fifth are
                // ignored.
                string[] splitDate= date.Split('-');


                // Fewer than five parts, non-numeric parts or impossible values such as month 13
                // all throw here and fall through to the catch.
                DateTime myDate = new DateTime(Int32.Parse(splitDate[2]), Int32.Parse(splitDate[1]), Int32.Parse(splitDate[0]),Int32.Parse(splitDate[3]), Int32.Parse(splitDate[4]), 0, DateTimeKind.Utc);

                return Tuple.Create<bool, DateTime>(true, myDate);

            }
            catch
            {
                Console.WriteLine("Wrong Input");
                // On failure the date returned is the Unix epoch, which getDate converts to "0".
                // The false flag is what tells the caller to ask again.
                return Tuple.Create<bool, DateTime>(false, new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc));
            }
        }

        /// <summary>
        /// Returns the entered moment as whole seconds since 1970-01-01 UTC, written as text. For
        /// example, "02-01-1970-00-00" gives 86400 and so "86400". Dates before 1970 give negative
        /// values.
        /// </summary>
        public static string getDate(string text = "Please enter a date as DD-MM-YYYY-HH-MM:")
        {
            bool check = false;
            string timeStamp = "";

            while (check == false)
            {
                Console.WriteLine(text);
                String date = Console.ReadLine();

                Tuple<bool, DateTime> localResult = isDateValid(date);
                check = localResult.Item1;
                // This runs even after invalid input, where it briefly yields "0", but the loop
                // then repeats, so only a valid date's value is ever returned.
                timeStamp = ((localResult.Item2.Subtract(new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc)).TotalSeconds).ToString());


            }
            return timeStamp;
        }

        /// <summary>
        /// Loops until the line parses as an Int32 and returns it unchanged; no range or existence
        /// check is made.
        /// </summary>
        public static int getId(string text = "\n Enter an ID :  ")
        {
            bool check = false;
            int id = 0;

            while (check == false)
            {
                try
                {
                    Console.WriteLine(text);
                    id= Int32.Parse(Console.ReadLine());
                    check = true;
                    

                }
                catch
                {
                    Console.WriteLine("Wrong Input");
                }
            }
            return id;

        }




    }
}
