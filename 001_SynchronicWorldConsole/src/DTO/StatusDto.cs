using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class StatusDto
    {
        public int StatusId { get; set; }
        public string Name { get; set; }

        // Named as Events.setEventStatus calls it.
        public static List<StatusDto> getEventsTypeFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<StatusDto>>(json);
        }
    }
}
