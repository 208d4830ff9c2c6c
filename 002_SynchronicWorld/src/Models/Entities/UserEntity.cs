/*
 * A user. ContributionDto refers to one by Pseudo, and Events holds the events whose participant
 * lists include the user.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    public class UserEntity
    {
        [Key]
        public int UserId { get; set; }
        public string Pseudo { get; set; }
        public string Mail { get; set; }

        // Many-to-many with EventEntity.Users, through the table UserEntityEventEntities.
        public virtual ICollection<EventEntity> Events { get; set; }
    }
}
