/*
 * Copies the three scalar fields between UserEntity and UserDto. Events is neither read nor set,
 * so a DTO carries no events and dtoToEntity leaves Events null.
 */
using Synchronic_World.Models.Entities;
using System.Collections.Generic;

namespace Synchronic_World.DTO
{
    /// <summary>
    /// A user as the console client reads and sends it in JSON.
    /// </summary>
    public class UserDto
    {
        public int UserId { get; set; }
        public string Pseudo { get; set; }
        public string Mail { get; set; }

        public static UserDto entityToDto(UserEntity entity)
        {
            return new UserDto { UserId = entity.UserId, Pseudo = entity.Pseudo, Mail = entity.Mail };
        }

        public static List<UserDto> entitiesToDtos(List<UserEntity> entities)
        {
            return entities.ConvertAll(entityToDto);
        }

        public static UserEntity dtoToEntity(UserDto dto)
        {
            // A new, detached entity; only UserId links it to a stored user.
            return new UserEntity { UserId = dto.UserId, Pseudo = dto.Pseudo, Mail = dto.Mail };
        }
    }
}
