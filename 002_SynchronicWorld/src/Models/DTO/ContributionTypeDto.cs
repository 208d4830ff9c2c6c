/*
 * Turns contribution type entities into id-and-name DTOs, in the same order, for the JSON answer
 * of ContributionController.Types.
 */
using Synchronic_World.Models.Entities;
using System.Collections.Generic;

namespace Synchronic_World.Models.DTO
{
    public class ContributionTypeDto
    {
        public int ContributionTypeId { get; set; }
        public string Name { get; set; }

        public static List<ContributionTypeDto> entitiesToDtos(List<ContributionTypeEntity> entities)
        {
            return entities.ConvertAll(e => new ContributionTypeDto { ContributionTypeId = e.ContributionTypeId, Name = e.Name });
        }
    }
}
