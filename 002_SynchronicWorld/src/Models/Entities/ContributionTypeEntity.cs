/*
 * A kind of contribution, matched by Name when a contribution DTO is saved.
 */
using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    public class ContributionTypeEntity
    {
        [Key]
        public int ContributionTypeId { get; set; }
        public string Name { get; set; }
    }
}
