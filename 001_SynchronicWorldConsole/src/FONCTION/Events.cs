/*
 * Runs the console's event commands against a web service. Each public command prompts on the
 * console, builds a URI from the base it is given plus an id, name or epoch-second timestamp, and
 * then either reads a reply with an HTTP GET through WebClient.OpenRead or posts a form body with
 * UploadData. New and changed events are filled into an EventDto field by field, serialized by
 * JsonHelper and sent as a form field named event. Several commands first print a list through
 * listEvents or Users.listUsers so the user can pick an id. The type and status pickers fetch
 * their own lists from the service before asking, and most prompts repeat until the input parses.
 */
using Synchronic_World_Console.DTO;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Synchronic_World_Console.UTILITIES;

namespace Synchronic_World_Console.FONCTION
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is shared between calls; each method
    /// opens its own WebClient.
    /// </summary>
    class Events
    {
        //---------------------------METHODE GET---------------------------------//

        //LIST ALL EVENTS
        public static Boolean listEvents(string uri){
            //CONNECTION
            WebClient wc = new WebClient();
            // GET requests here send this user-agent header, while the POST commands set only a
            // Content-Type.
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            // OpenRead issues the GET at once and throws a WebException if the request fails, so
            // nothing after it runs on a failed call.
            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            Console.WriteLine("\n # Events list # \n");
            Console.WriteLine("ID---NAME-----------ADRESS----------DESCRIPTION--------DATE----TYPE-----STATUS");

            // The service answers with this exact plain text instead of JSON when there are no
            // events; any other body is parsed as an event list.
            if(json == "no event found"){
                Console.WriteLine(json);
            }
            else{
                Events.displayEvents(json);
            }
            
            stream.Close();
            reader.Close();

            // Returns true whenever the method completes; a failed request throws instead of
            // returning false.
            return true;
        }


        //---------------------------METHODE POST--------------------------------//
        //ADD A NEW EVENT

        public static string addEvent(string uri){
            //CONNECTION
            Console.WriteLine("\n # New Event # ");
            WebClient wc = new WebClient();
            // Fields are filled in prompt order: name, address, description and date, then type
            // and status, each of which fetches its list from the service.
            var eventDto = new EventDto();

            bool Valid = false;
            var LstEvent = "";

            //SET EVENT NAME
            while (!Valid) {
                Console.WriteLine("Please enter the name: ");
                eventDto.Name = Console.ReadLine();
                // isTextValid rejects only null and the empty string, so a line of spaces is
                // accepted as a name.
                Valid = Events.isTextValid(eventDto.Name);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }           
            }

            // Valid is reset before each prompt loop so that the next field is always asked at
            // least once.
            Valid = false;

            //SET EVENT ADRESS
            while (!Valid) {
                Console.WriteLine("Please enter the Address : ");
                eventDto.Address = Console.ReadLine();
                Valid = Events.isTextValid(eventDto.Address);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }
            }

            Valid = false;

            //SET EVENT DESCRIPTION
            while (!Valid) {
                Console.WriteLine("Please enter a short description : ");
                eventDto.Description = Console.ReadLine();
                Valid = Events.isTextValid(eventDto.Description);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }
            }

            Valid = false;

            //SET EVENT DATE
            while (!Valid){
                Console.WriteLine("Please enter a date as DD-MM-YYYY-HH-MM: ");
                var date = Console.ReadLine();
                var verify1 = isDateValid(date);
                Valid = verify1.Item1;
                // On a bad line isDateValid prints Wrong Input itself and returns the epoch, which
                // is stored here but overwritten, since the loop repeats until Item1 is true.
                eventDto.Date = verify1.Item2;
            }

            //SET EVENT TYPE, STATUS
            eventDto.EventType = Events.setEventType();
            // Type and status are stored as the chosen names, not their ids.
            eventDto.Status = Events.setEventStatus();
            
            //JSON TO STRING
            LstEvent = JsonHelper.getInstance().getJsonFromObject(eventDto,typeof(EventDto));
            //DELETE THE TIMEZONE INFO OF THE JSON
            LstEvent = LstEvent.Replace("+0200", "");
            // Replace works on the whole JSON string, so these texts are also removed wherever
            // they occur inside a typed field.
            LstEvent = LstEvent.Replace("+0100", "");
            //SEND REQUEST
            byte[] dataStream = Encoding.ASCII.GetBytes("event=" + Uri.EscapeDataString(LstEvent));

            // The JSON is form-escaped, non-ASCII characters as their UTF-8 bytes, so the body is
            // plain ASCII.
            Console.WriteLine("Add of the event...");
            // The form content type lets the body be read as the field event; UploadData sends it
            // as a POST and returns the reply body, which is decoded as ASCII.
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] result = wc.UploadData(uri, dataStream);

            return Encoding.ASCII.GetString(result);

        }

        //DELETE EVENTS
        public static string deleteEvent(string uri){
            // The current events are printed first so an id can be picked; this listing always
            // uses url.URIbase plus url.listEvent, not the uri argument.
            listEvents(url.URIbase + url.listEvent);
            var wc = new WebClient();
            Boolean Valid = false;
            string id = null;
            //User Choice
            while (!Valid) {
                Console.WriteLine("\n Please enter the ID of the event you wanna delete : ");
                id = Console.ReadLine();

                try{
                    // int.Parse only checks the text: the typed string itself ends the URI, so
                    // forms int.Parse allows, such as surrounding spaces or a leading sign, pass
                    // through as typed.
                    int.Parse(id);
                    Valid = true;
                }catch{
                    Console.WriteLine("Wrong Input");
                }
            }

            // The id is appended directly, so the uri argument must already end where the id
            // belongs.
            uri = uri + id;
            
            // The request carries an empty body; the event is named only by the URI.
            byte[] dataStream = Encoding.ASCII.GetBytes("");

            Console.WriteLine("Event #{0} is beeing deleted",id);
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] result = wc.UploadData(uri, dataStream);

            return Encoding.ASCII.GetString(result);
        }

        //UPDATE EVENTS

        public static string updateEvent(string uri){
            //CONNECTION
            Console.WriteLine("\n # Update Event # ");
            // Lists the events first, as deleteEvent does, so an id can be chosen.
            listEvents(url.URIbase + url.listEvent);

            Boolean Valid = false;
            string id = null;

            //User Choice
            while (!Valid) {
                Console.WriteLine("\n Please enter the ID of the event you wanna update : ");
                id = Console.ReadLine();

                try{
                    int.Parse(id);
                    Valid = true;
                }catch{
                    Console.WriteLine("Wrong Input");
                }
            }

            // EventId in eventDto is never set here, so the event to change is named only by the
            // path.
            uri = uri + id;

            //CONNECTION
            WebClient wc = new WebClient();
            var eventDto = new EventDto();

            Valid = false;

            //SET NEW EVENT NAME
            while (!Valid) {
                Console.WriteLine("Please enter the name: ");
                eventDto.Name = Console.ReadLine();
                Valid = Events.isTextValid(eventDto.Name);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }           
            }

            Valid = false;

            //SET NEW EVENT ADRESS
            while (!Valid) {
                Console.WriteLine("Please enter the Address : ");
                eventDto.Address = Console.ReadLine();
                Valid = Events.isTextValid(eventDto.Address);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }
            }

            Valid = false;

            //SET NEW EVENT DESCRIPTION
            while (!Valid) {
                Console.WriteLine("Please enter a short description : ");
                eventDto.Description = Console.ReadLine();
                Valid = Events.isTextValid(eventDto.Description);
                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }
            }

            Valid = false;

            //SET NEW EVENT DATE
            while (!Valid){
                Console.WriteLine("Please enter a date as DD-MM-YYYY-HH-MM: ");
                var date = Console.ReadLine();
                var verify1 = isDateValid(date);
                Valid = verify1.Item1;
                eventDto.Date = verify1.Item2;
            }

            //SET NEW EVENT TYPE AND STATUS
            eventDto.EventType = Events.setEventType();
            eventDto.Status = Events.setEventStatus();
            
            //JSON TO STRING
            var LstEvent = JsonHelper.getInstance().getJsonFromObject(eventDto,typeof(EventDto));
            LstEvent = LstEvent.Replace("+0200", "");
            LstEvent = LstEvent.Replace("+0100", "");
            // Offset removal and form encoding match addEvent, so both requests send the event in
            // the same shape.
            byte[] dataStream = Encoding.ASCII.GetBytes("event=" + Uri.EscapeDataString(LstEvent));

            Console.WriteLine("Update of the event...");
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] result = wc.UploadData(uri, dataStream);

            return Encoding.ASCII.GetString(result);
        }

        //DOES A EVENT EXIST FILTER BY DATE OR NAME
        public static Boolean ifEventExist(string uri){
            //USER CHOICE
            Console.WriteLine("\n # Find event by name or date # \n");
            Console.WriteLine("Type a date (DD-MM-YYYY-HH-MM) or a name :");
            string choice = Console.ReadLine();

            try{
                var elements = choice.Split('-');
                // Parts are read as day, month, year, hour and minute, in that order, and built as
                // a UTC time. Fewer than five parts, a non-number or an impossible date throws and
                // sends the text to the name search, while any parts past the fifth are ignored.
                DateTime timestamp = new DateTime(int.Parse(elements[2]),int.Parse(elements[1]),int.Parse(elements[0]),int.Parse(elements[3]),int.Parse(elements[4]),0,DateTimeKind.Utc);
                // Gives whole seconds since the Unix epoch; for example, the input for one minute
                // past the epoch gives 60.
                Int64 TimestampLong = (Int64)(timestamp.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalSeconds;
                uri = uri + url.existEventByDate + TimestampLong;
                // The url constant for the date or name search sits between the base uri and the
                // value.
                Console.WriteLine("Filter by Date : {0} (Timestamp : {1})",timestamp, TimestampLong);
            }catch{
                // Any text that is not a valid date, even text containing hyphens, is searched as
                // a name, escaped for the query string.
                uri = uri + url.existEventByName + Uri.EscapeDataString(choice);
                Console.WriteLine("Filter by Name : " + choice);
            }

            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            // The service answers with the literal text True when a match exists; any other body,
            // including lowercase true, counts as not found.
            if(json == "True"){
                Console.WriteLine("The event exist !");
            }
            else{
                Console.WriteLine("The Event does not exist");
            }

            stream.Close();
            reader.Close();
            
            // Returns true in both cases; the result is only printed.
            return true;

        }

        //FIND EVENT BETWEEN TWO DATES
        public static Boolean listEventBetween(string uri){
            //USER CHOICE
            Console.WriteLine("\n # Find event between two dates # \n");

            var date1 = "";
            var date2 = "";

            // Both dates are asked again until the first is not later than the second; equal dates
            // are accepted.
            do{
                // getDate returns epoch seconds as text. Whole-minute values print without a
                // fraction, so long.Parse can read them, and a time before the epoch gives a
                // negative number.
                date1 = getDate("Please enter the first date as DD-MM-YYYY-HH-MM: ");
                date2 = getDate("Please enter the second date as DD-MM-YYYY-HH-MM: ");
            }while(long.Parse(date1) > long.Parse(date2));

            // The range ends the URI as first/second, both in epoch seconds.
            uri = uri + date1 + "/" + date2;

            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            Console.WriteLine("Events between those 2 dates :");

            // The whole reply body is handed straight to displayEvents for parsing.
            Events.displayEvents(json);

            stream.Close();
            reader.Close();
            

            return true;

        }

        //FIND EVENT BY TYPE OR STATUS
        public static Boolean listEventByTypeOrStatus(string uri){
            
            Console.WriteLine("Search by 1- Status or 2-Type ? :");

            int choice = 0;

            try{
                choice = int.Parse(Console.ReadLine());
            }catch{
                // A line that is not a number becomes -1, so it falls to the default branch.
                choice = -1;
            }
                    
            switch(choice){
                case 1:
                    // setEventStatus and setEventType each fetch their list and return the chosen
                    // name, which ends the URI as the search value.
                    uri = uri + url.listEventByStatus + Events.setEventStatus();
                    break;
                case 2:
                    uri = uri + url.listEventByType + Events.setEventType();
                    break;
                // On any other choice, no search is sent.
                default:
                    // Returns false only here; every completed search returns true.
                    Console.WriteLine("I don't understand. Please renew your action.");
                    return false;
            }

            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            Console.WriteLine("\n # Events list # \n");
            Console.WriteLine("ID---NAME-----------ADRESS----------DESCRIPTION--------DATE----TYPE-----STATUS");

            if(json == "no event found"){
                Console.WriteLine(json);
            }
            else{
                Events.displayEvents(json);
            }

            stream.Close();
            reader.Close();   

            return true;
        } 
        
        //DELETE CLOSED EVENTS
        public static Boolean deleteCloseEvents(string uri){
            WebClient wc = new WebClient();

            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

            // The fixed body delete is all the request carries. The reply is not read, and the
            // message below prints after any reply that does not throw.
            byte[] dataStream = Encoding.ASCII.GetBytes("delete");

            wc.UploadData(uri, dataStream);

            Console.WriteLine("All Closed events have been deleted.");

            return true;
        }

        //UPDATE PENDING OF TODAY TO OPEN
        public static Boolean pendingToOpen(string uri){
            WebClient wc = new WebClient();

            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

            // As in deleteCloseEvents, only the fixed word update is sent, and the reply is
            // ignored.
            byte[] dataStream = Encoding.ASCII.GetBytes("update");

            wc.UploadData(uri, dataStream);

            Console.WriteLine("All Pending events have been updated to OPEN");

            return true;
        
        }

        //ADD A USER TO AN EVENT
        public static Boolean addPerson(string uri){
            Console.WriteLine("\n # Add user to an event # ");
            
            //FIND THE PERSON
            Users.listUsers(url.URIbase + url.listUser);
            // getId accepts any integer; the value is not checked against the listed users or
            // events.
            int idUser = getId("\n Choose user ID :  ");

            //FIND THE EVENT
            listEvents(url.URIbase + url.listEvent);
            int idEvent = getId("\n Choose event ID :  ");
            
            // Both ids travel in the query string, while the body is only the fixed word addUser.
            uri = uri+"?userid="+idUser+"&eventid="+idEvent;

            //REQUEST
            WebClient wc = new WebClient();

            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

            byte[] dataStream = Encoding.ASCII.GetBytes("addUser");

            wc.UploadData(uri, dataStream);

            Console.WriteLine("User has been added");

            return true;

        }

        //GET LIST EVENT PARTICIPANT
        public static Boolean listEventParticipant(string uri){
            //USER CHOICE (SELECT THE EVENT)
            listEvents(url.URIbase + url.listEvent);
            Boolean Valid = false;
            string choice = null;
            
            // Repeats until the line parses as an integer; the typed text, not the parsed number,
            // then ends the URI.
            while(!Valid){
                Console.WriteLine("Choose the event you wanna view the participants");
                choice = Console.ReadLine();

                try{
                    int.Parse(choice);
                    Valid = true;
                }catch{
                    Console.WriteLine("Wrong Input");
                }
            }
            

            //REQUEST
            uri = uri + choice;

            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            // An empty JSON array means no participants. Any other body is shown as users by
            // Users.displayUser, which prints its own heading.
            if(json == "[]"){
                Console.WriteLine("There are no participants for this event");
            }
            else{
                Users.displayUser(json);
            }

            stream.Close();
            reader.Close();

            return true;
        }

        //---------------------------AUTRES FONCTIONS----------------------------//

        //DISPLAY ONE OR MORE EVENTS
        public static Boolean displayEvents(String s){
            List<EventDto> evenement = EventDto.getEventsFromJson(s);

            foreach(EventDto evt in evenement){
                    Console.Write(evt.EventId + "    ");
                    Console.Write(evt.Name + "    ");
                    Console.Write(evt.Address + "    ");
                    Console.Write(evt.Description + "    ");
                    // Date is a DateTime, so string concatenation prints it in the current
                    // culture's default format.
                    Console.Write(evt.Date + "    ");
                    Console.Write(evt.EventType + "    ");
                    Console.Write(evt.Status);
                    Console.WriteLine();
            }
            return true;
        }

        //DISPLAY & SET THE EVENT TYPE
        public static String setEventType(){
            //CONNECTION
            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(url.URIbase + url.listTypeEvent);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            Console.WriteLine("\n # Events Type # \n");
            Console.WriteLine("ID---NAME");

            var list = EventTypeDto.getEventsTypeFromJson(json);

            // Ids and names are kept as parallel lists, index i of one matching index i of the
            // other, so the chosen id can be mapped back to its name.
            List<int> idlist = new List<int>();
            List<string> namelist = new List<string>();

            foreach(EventTypeDto eventType in list){
                Console.Write(eventType.EventTypeId + "    ");
                Console.Write(eventType.Name + "    ");
                Console.WriteLine();
                idlist.Add(eventType.EventTypeId);
                namelist.Add(eventType.Name);
            }

            stream.Close();
            reader.Close();

            //USER CHOICE
            Boolean Valid = false;
            string choice = "0";

            // If the service lists no types, no input passes isIdValid and the prompt repeats.
            while(!Valid){
                Console.WriteLine("Renseignez l'ID du type d'event");
                choice = Console.ReadLine();
                Valid = Events.isIdValid(idlist,choice);
                if(!Valid ){
                    Console.WriteLine("Wrong Input");
                }
            }

            // IndexOf finds the first matching id, so with duplicate ids the first name wins. For
            // example, ids 3 and 7 with names A and B and the input 7 give index 1 and return B.
            return namelist[idlist.IndexOf(int.Parse(choice))];
            
        }

        //DISPLAY & SET THE EVENT STATUS
        public static String setEventStatus(){

            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(url.URIbase + url.listStatusEvent);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();

            Console.WriteLine("\n # Events Status # \n");
            Console.WriteLine("ID---NAME");

            // The ids and names are kept as parallel lists, as in setEventType.
            var list = StatusDto.getStatusFromJson(json);

            List<int> idlist = new List<int>();
            List<string> namelist = new List<string>();

            foreach(StatusDto statusEvent in list){
                Console.Write(statusEvent.StatusId + "    ");
                Console.Write(statusEvent.Name + "    ");
                Console.WriteLine();
                idlist.Add(statusEvent.StatusId);
                namelist.Add(statusEvent.Name);
            }

            stream.Close();
            reader.Close();

            //USER CHOICE
            var choice = "";
            Boolean Valid = false;

            while(!Valid){
                Console.WriteLine("Type the ID of the Status of your event :");
                choice = Console.ReadLine();
                Valid = Events.isIdValid(idlist,choice);
                if(!Valid){
                    Console.WriteLine("Wrong Input");
                }
            }

            // Maps the chosen id back to its name the same way as setEventType.
            return namelist[idlist.IndexOf(int.Parse(choice))];
            
        }

        //VERIFY IF A TEXT IS VALID
        public static Boolean isTextValid(String name){
            // Fails only on null and the empty string; whitespace passes.
            if(name == null || name == ""){
                return false;
            }
            else{
                return true;
            }
        }

        //VERIFY IF AN ID EXIST
        public static Boolean isIdValid(List<int> liste, string idType){
            // Any parse failure (null, non-numeric or outside the int range) returns false, as
            // does a number that is not in the list.
            try{
                int intId = int.Parse(idType);
                int verify = liste.IndexOf(intId);
                if(verify < 0){
                    return false;
                }
                else{
                    return true;
                }
            }catch{
                return false;
            }
        }

        //VERIFY IF A DATE IS VALID
        public static Tuple<Boolean,DateTime> isDateValid(string date){
            try{
                var elements = date.Split('-');
                // Uses the same part order and UTC kind as ifEventExist, with seconds fixed at
                // zero; any failure is caught below.
                DateTime timestamp = new DateTime(int.Parse(elements[2]),int.Parse(elements[1]),int.Parse(elements[0]),int.Parse(elements[3]),int.Parse(elements[4]),0,DateTimeKind.Utc);
                return Tuple.Create(true,timestamp);
            }catch{
                Console.WriteLine("Wrong Input");
                // On failure the flag is false and the epoch is returned with it; callers loop on
                // the flag and ignore the date.
                return Tuple.Create(false,new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc));
            }

        }

        //GET DATE FOR EXIST EVENT BEWEEN FUNCTION
        public static string getDate(string text = "Please enter a date as DD-MM-YYYY-HH-MM:"){
            Boolean valid = false;
            var date = "";
            while(!valid){
                Console.WriteLine(text);
                var choice = Console.ReadLine();

                var verify1 = isDateValid(choice);
                valid = verify1.Item1;
                // This is computed even on failure, giving 0 for the epoch, but the loop only
                // exits on a valid date, so a failed entry never reaches the caller.
                date = "" + verify1.Item2.Subtract(new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc)).TotalSeconds;

                
            }
            return date;
        }

        //GET ID
        public static int getId(string text = "\n Enter an ID :  "){
            Boolean valid = false;
            int id=0;
            while(!valid){
                try{
                    Console.WriteLine(text);
                    // int.Parse throws on null, non-numeric text or overflow, and each case is
                    // caught as Wrong Input.
                    id = int.Parse(Console.ReadLine());

                    valid = true;
                }catch{
                    Console.WriteLine("Wrong Input");
                }
            }
            return id;
        }


    }
}
