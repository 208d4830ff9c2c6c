/*
 * Gives read-only access to event types through the shared context. It offers a lookup by exact
 * name, which returns the first matching entity or null, and a full listing converted to
 * EventTypeDto. The instance is created on first request and reused after that.
 */
using Synchronic_World.Models.DTO;
using Synchronic_World.Models.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Synchronic_World.Service
{
    public class EventTypeService
    {
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }

        private static EventTypeService instance;
        public static EventTypeService getInstance()
        {
            if (instance == null)
            {
                instance = new EventTypeService();
            }
            return instance;
        }
        private EventTypeService() { }

        public EventTypeEntity getEventTypeByName(string name)
        {
            return dbContext.EventTypes.Where(e => e.Name == name).FirstOrDefault();
        }

        public List<EventTypeDto> getAll()
        {
            return EventTypeDto.entitiesToDtos(dbContext.EventTypes.ToList());
        }

    }
}
