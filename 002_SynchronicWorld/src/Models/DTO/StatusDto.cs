/*
 * Turns status entities into id-and-name DTOs, in the same order, for the JSON answer of
 * EventController.Statuses.
 */
using Synchronic_World.Models.Entities;
using System.Collections.Generic;

namespace Synchronic_World.Models.DTO
{
    public class StatusDto
    {
        public int StatusId { get; set; }
        public string Name { get; set; }

        public static List<StatusDto> entitiesToDtos(List<StatusEntity> entities)
        {
            return entities.ConvertAll(e => new StatusDto { StatusId = e.StatusId, Name = e.Name });
        }
    }
}
