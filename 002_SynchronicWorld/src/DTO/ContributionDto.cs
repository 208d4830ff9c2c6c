/*
 * Converts contributions both ways. Outward, it reads the names off the entity's three references;
 * inward, it turns each name back into a stored entity through the type, event and user services,
 * so the new entity points at rows the context already knows.
 */
using Synchronic_World.Models.Entities;
using Synchronic_World.Service;
using System.Collections.Generic;

namespace Synchronic_World.DTO
{
    /// <summary>
    /// A contribution as the console client reads and sends it in JSON: its type, event and user
    /// go by name (the user by pseudo).
    /// </summary>
    public class ContributionDto
    {
        public int ContributionId { get; set; }
        public string type { get; set; }
        public int Quantity { get; set; }
        public string Event { get; set; }
        public string User { get; set; }

        public static ContributionDto entityToDto(ContributionEntity entity)
        {
            // Each of the three references loads lazily, so converting a list can run up to three
            // extra queries per contribution.
            return new ContributionDto
            {
                ContributionId = entity.ContributionId,
                type = entity.ContributionType.Name,
                Quantity = entity.Quantity,
                Event = entity.Event.Name,
                User = entity.User.Pseudo
            };
        }

        public static List<ContributionDto> entitiesToDtos(List<ContributionEntity> entities)
        {
            return entities.ConvertAll(entityToDto);
        }

        /// <summary>
        /// An unknown type name gives null from ContributionTypeService.getByName. Since the three
        /// references are [Required], SaveChanges then fails validation.
        /// </summary>
        public static ContributionEntity dtoToEntity(ContributionDto dto)
        {
            return new ContributionEntity
            {
                ContributionId = dto.ContributionId,
                ContributionType = ContributionTypeService.getInstance().getByName(dto.type),
                Quantity = dto.Quantity,
                Event = EventService.getInstance().getByName(dto.Event),
                User = UserService.getInstance().getByPseudo(dto.User)
            };
        }
    }
}
