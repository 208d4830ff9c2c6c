/*
 * Mirrors the server's UserDto, with id, pseudo and mail, and parses a JSON array of users through
 * JsonHelper.
 */
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class UserDto
    {
        public int UserId { get; set; }
        public string Pseudo { get; set; }
        public string Mail { get; set; }

        public static List<UserDto> getUsersFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<UserDto>>(json);
        }
    }
}
