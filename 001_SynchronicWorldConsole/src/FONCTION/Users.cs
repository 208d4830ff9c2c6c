/*
 * Runs the console's user commands against the web service. Listing fetches JSON with a GET and
 * prints it through displayUser. Add, update and delete prompt for fields, wrap a UserDto
 * serialized by JsonHelper in a form field named user where needed, and post with
 * WebClient.UploadData. Delete and update first print the user list so an id can be picked, and
 * the chosen id is appended to the given URI. Names and emails are asked again until isNameValid
 * and isEmailValid accept them.
 */
using Synchronic_World_Console.DTO;
using Synchronic_World_Console.UTILITIES;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;


namespace Synchronic_World_Console.FONCTION
{
    public class Users
    {
        //---------------------------METHODE GET---------------------------------//
        //ListUsers
        public static Boolean listUsers(string uri){
            WebClient wc = new WebClient();
            wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

            var stream = wc.OpenRead(uri);

            var reader = new System.IO.StreamReader(stream);

            var json = reader.ReadToEnd();
            

            // displayUser parses the body and prints the heading and one row per user.
            Users.displayUser(json);

            stream.Close();
            reader.Close();

            return true;
        }

        //---------------------------METHODE POST--------------------------------//
        //Add a new user
public static string addUser(string uri) {
    WebClient wc = new WebClient();
    var userDto = new UserDto();
    Boolean Valid = false;
    Boolean Valid2 = false;

    while (!Valid) {
        // The heading is inside the loop, so it prints again on each retry of the name.
        Console.WriteLine("\n # ADD USER # \n");
        Console.WriteLine("\n Please enter the name: ");
        userDto.Pseudo = Console.ReadLine();
        Valid = Users.isNameValid(userDto.Pseudo);

        if (!Valid) {
            Console.WriteLine("Wrong Input");
        }
    }

    while (!Valid2) {
        Console.WriteLine("\n Please enter the Email: ");
        userDto.Mail = Console.ReadLine();
        Valid2 = Users.isEmailValid(userDto.Mail);

        if (!Valid2) {
            Console.WriteLine("Wrong Input");
        }
    }

    // The JSON is escaped to fit in the form field named user; the escaped text is pure ASCII, so
    // Encoding.ASCII keeps it byte for byte.
    var LstUser = "user=" + Uri.EscapeDataString(JsonHelper.getInstance().getJsonFromObject(userDto, typeof(UserDto)));
    byte[] dataStream = Encoding.ASCII.GetBytes(LstUser);
    Console.WriteLine("Add of the user : {0}, {1}", userDto.Pseudo, userDto.Mail);
    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
    byte[] result = wc.UploadData(uri, dataStream);
    return Encoding.ASCII.GetString(result);
}

        //DELETE A USER

        public static string deleteUser(string uri){
            //FIRST WE LIST USERS
            Users.listUsers(url.URIbase + url.listUser);
            var wc = new WebClient();
            Boolean Valid = false;
            string id = null;
            //User Choice
            while (!Valid) {
                Console.WriteLine("\n Please enter the ID of the user you wanna delete : ");
                id = Console.ReadLine();

                try{
                    int.Parse(id);
                    Valid = true;
                }catch{
                    Console.WriteLine("Wrong Input");
                }
            }

            // The typed text, not a parsed number, ends the URI, as in Events.deleteEvent.
            uri = uri + id;
            
            // The request carries an empty body; the user is named only by the URI.
            byte[] dataStream = Encoding.ASCII.GetBytes("");

            Console.WriteLine("User #{0} is beeing deleted",id);
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] result = wc.UploadData(uri, dataStream);

            return Encoding.ASCII.GetString(result);
        }

        //UPDATE AN USER
        public static string updateUser(string uri){
            //FIRST WE LIST USERS
            Users.listUsers(url.URIbase + url.listUser);
            //CONNECTION
            WebClient wc = new WebClient();
            var userDto = new UserDto();
            Boolean Valid = false;
            Boolean Valid2 = false;
            Boolean Valid3 = false;

            while(!Valid3){
                Console.WriteLine("\n Please enter the ID of the user you wanna update: ");
                try{
                    // The id is set on userDto before the name and email, so it is sent both in
                    // the JSON and, further on, in the path.
                    userDto.UserId = int.Parse(Console.ReadLine());
                    Valid3 = true;
                }catch{
                }
                

                if(!Valid3){
                    Console.WriteLine("Wrong Input");
                }
            }

            while (!Valid) {
                Console.WriteLine("\n Please enter the NEW name: ");
                userDto.Pseudo = Console.ReadLine();
                Valid = Users.isNameValid(userDto.Pseudo);

                if (!Valid) {
                    Console.WriteLine("Wrong Input");
                }
            }

            while (!Valid2) {
                Console.WriteLine("\n Please enter the NEW Email: ");
                userDto.Mail = Console.ReadLine();
                Valid2 = Users.isEmailValid(userDto.Mail);

                if (!Valid2) {
                    Console.WriteLine("Wrong Input");
                }
            }

            uri = uri + userDto.UserId;

                    
            //OBJECT TO JSON
            var LstUser = "user="+Uri.EscapeDataString(JsonHelper.getInstance().getJsonFromObject(userDto,typeof(UserDto)));
            byte[] dataStream = Encoding.ASCII.GetBytes(LstUser);


            Console.WriteLine("User #{0} Update : Name = {1}, Email = {2}.",userDto.UserId,userDto.Pseudo,userDto.Mail);
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            byte[] result = wc.UploadData(uri, dataStream);

            return Encoding.ASCII.GetString(result);
        }

        //---------------------------AUTRES FONCTIONS----------------------------//
        //DISPLAY USERS
        public static Boolean displayUser(String s){
            List<UserDto> users = UserDto.getUsersFromJson(s);
            
            Console.WriteLine("\n # Users list # \n");
            Console.WriteLine("ID------EMAIL---------------PSEUDO------");

            foreach(UserDto user in users){
                Console.Write(user.UserId + "    ");
                Console.Write(user.Mail + "    ");
                Console.Write(user.Pseudo);
                Console.WriteLine();
            }
            return true;
        }

        //VERIFY IF A NAME IS VALID
        public static Boolean isNameValid(String name){
            // Rejects only null and the empty string; a line of spaces passes.
            if(name == null || name == ""){
                return false;
            }
            else{
                return true;
            }
        }

        //VERIFY IF AN EMAIL IS VALID
        public static Boolean isEmailValid(String email){
            return Regex.IsMatch(email, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
        }
    }
}
