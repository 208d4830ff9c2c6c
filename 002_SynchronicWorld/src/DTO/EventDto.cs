using Synchronic_World.Models.Entities;
using Synchronic_World.Service;
using System;
using System.Collections.Generic;

namespace Synchronic_World.DTO
{
    /// <summary>
    /// An event as the console client reads and sends it in JSON: its type and status go by name.
    /// </summary>
    public class EventDto
    {
        public int EventId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string EventType { get; set; }
        public string Status { get; set; }

        public static EventDto entityToDto(EventEntity entity)
        {
            return new EventDto
            {
                EventId = entity.EventId,
                Name = entity.Name,
                Address = entity.Address,
                Description = entity.Description,
                Date = entity.Date,
                EventType = entity.EventType?.Name,
                Status = entity.Status?.Name
            };
        }

        public static List<EventDto> entitiesToDtos(List<EventEntity> entities)
        {
            return entities.ConvertAll(entityToDto);
        }

        /// <summary>
        /// The type and status are looked up by name; an unknown name leaves them null.
        /// </summary>
        public static EventEntity dtoToEntity(EventDto dto)
        {
            return new EventEntity
            {
                EventId = dto.EventId,
                Name = dto.Name,
                Address = dto.Address,
                Description = dto.Description,
                Date = dto.Date,
                EventType = EventTypeService.getInstance().getEventTypeByName(dto.EventType),
                Status = StatusService.getInstance().getStatusByName(dto.Status)
            };
        }
    }
}
