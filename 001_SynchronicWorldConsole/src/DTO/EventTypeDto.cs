/*
 * Mirrors the server's event type, an id and a name, and parses a JSON array of them through
 * JsonHelper.
 */
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class EventTypeDto
    {
        public int EventTypeId { get; set; }
        public string Name { get; set; }

        public static List<EventTypeDto> getEventsTypeFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<EventTypeDto>>(json);
        }
    }
}
