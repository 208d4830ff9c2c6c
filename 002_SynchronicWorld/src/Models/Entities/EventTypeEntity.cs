/*
 * An event type, which EventDto refers to by its Name.
 */
using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    public class EventTypeEntity
    {
        [Key]
        public int EventTypeId { get; set; }
        public string Name { get; set; }
    }
}
