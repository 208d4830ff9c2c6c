/*
 * Gives read-only access to statuses through the shared context. It offers a lookup by exact name,
 * which returns the first matching entity or null, and a full list converted to StatusDto.
 * EventService uses the name lookup to fetch the "Open" status.
 */
using Synchronic_World.Models.DTO;
using Synchronic_World.Models.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Synchronic_World.Service
{
    public class StatusService
    {
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }
        private static StatusService instance;

        public static StatusService getInstance()
        {
            if (instance == null)
            {
                instance = new StatusService();
            }
            return instance;
        }
        private StatusService() { }

        public StatusEntity getStatusByName(string name)
        {
            return dbContext.Status.Where(s => s.Name == name).FirstOrDefault();

        }

        public List<StatusDto> getAll()
        {
            return StatusDto.entitiesToDtos(dbContext.Status.ToList());
        }
    }
}
