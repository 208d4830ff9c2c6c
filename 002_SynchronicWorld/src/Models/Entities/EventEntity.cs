using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Synchronic_World.Models.Entities
{
    public class EventEntity
    {
        // An event made here rather than loaded starts with no participants, and
        // EventService.AddUser adds to the list.
        public EventEntity()
        {
            Users = new List<UserEntity>();
        }

        [Key]
        public int EventId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public virtual EventTypeEntity EventType { get; set; }
        public virtual StatusEntity Status { get; set; }

        // The participants: loaded lazily for an event read from the database.
        public virtual ICollection<UserEntity> Users { get; set; }
    }
}
