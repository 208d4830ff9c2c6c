/*
 * Mirrors the server's event status, an id and a name, and parses a JSON array of them through
 * JsonHelper.
 */
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class StatusDto
    {
        public int StatusId { get; set; }
        public string Name { get; set; }

        public static List<StatusDto> getStatusFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<StatusDto>>(json);
        }
    }
}
