/*
 * Turns event type entities into id-and-name DTOs, in the same order, for the JSON answer of
 * EventController.Types.
 */
using Synchronic_World.Models.Entities;
using System.Collections.Generic;

namespace Synchronic_World.Models.DTO
{
    public class EventTypeDto
    {
        public int EventTypeId { get; set; }
        public string Name { get; set; }

        public static List<EventTypeDto> entitiesToDtos(List<EventTypeEntity> entities)
        {
            return entities.ConvertAll(e => new EventTypeDto { EventTypeId = e.EventTypeId, Name = e.Name });
        }
    }
}
