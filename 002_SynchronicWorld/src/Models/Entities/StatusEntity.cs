/*
 * An event status, which EventDto refers to by Name.
 */
using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    public class StatusEntity
    {
        [Key]
        public int StatusId { get; set; }
        public string Name { get; set; }
    }
}
