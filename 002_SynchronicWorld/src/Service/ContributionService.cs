/*
 * Serves ContributionController. Reads run on the current context and become DTOs, and add saves a
 * DTO mapped to an entity whose references come from the other services. DeleteByUser answers "ok"
 * or "error" instead of throwing.
 */
using Synchronic_World.DTO;
using Synchronic_World.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Synchronic_World.Service
{
    /// <summary>
    /// Singleton service over the contributions, through the context from
    /// SynchronicWorldContext.getInstance().
    /// </summary>
    public class ContributionService
    {
        /// <summary>
        /// A property, not a field, so each use gets the current request's context; a stored
        /// context would outlive the request whose end disposes it.
        /// </summary>
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }

        private static ContributionService instance;
        public static ContributionService getInstance()
        {
            if (instance == null)
            {
                instance = new ContributionService();
            }
            return instance;
        }
        private ContributionService() { }

        public List<ContributionDto> getAll()
        {
            // ToList runs the query, and the DTO mapping then loads each contribution's
            // references.
            return ContributionDto.entitiesToDtos(dbContext.Contributions.ToList());
        }

        public void add(ContributionDto contribution)
        {
            dbContext.Contributions.Add(ContributionDto.dtoToEntity(contribution));
            dbContext.SaveChanges();
        }

        public List<ContributionDto> getByUser(int userId)
        {
            // An unknown user, or one with no contributions, gives an empty list, which the
            // controller answers as text.
            return ContributionDto.entitiesToDtos(dbContext.Contributions.Where(c => c.User.UserId == userId).ToList());
        }

        public List<ContributionDto> getByEvent(int eventId)
        {
            return ContributionDto.entitiesToDtos(dbContext.Contributions.Where(c => c.Event.EventId == eventId).ToList());
        }

        /// <summary>
        /// All removals go through one SaveChanges call, as in EventService.DeleteClosed.
        /// </summary>
        public string DeleteByUser(int userId)
        {
            string res = "ok";
            try
            {
                // The list is read in full first, so no query is still open while entities are
                // removed.
                foreach (ContributionEntity c in dbContext.Contributions.Where(c => c.User.UserId == userId).ToList())
                {
                    dbContext.Contributions.Remove(c);
                }
                dbContext.SaveChanges();
            }
            catch (Exception)
            {
                res = "error";
            }
            return res;
        }
    }
}
