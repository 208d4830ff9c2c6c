/*
 * Mirrors the server's EventDto, with the event's type and status as names, so that the service's
 * JSON maps onto it; getEventsFromJson parses a JSON array of events.
 */
using System;
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class EventDto
    {
        public int EventId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string EventType { get; set; }
        public string Status { get; set; }

        public static List<EventDto> getEventsFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<EventDto>>(json);
        }
    }
}
