using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    /// <summary>
    /// What a user brings to an event. It is deleted with its user, its event or its type.
    /// </summary>
    public class ContributionEntity
    {
        [Key]
        public int ContributionId { get; set; }
        [Required]
        public virtual ContributionTypeEntity ContributionType { get; set; }
        public int Quantity { get; set; }
        [Required]
        public virtual EventEntity Event { get; set; }
        [Required]
        public virtual UserEntity User { get; set; }
    }
}
