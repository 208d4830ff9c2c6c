using Synchronic_World.Models.DTO;
using Synchronic_World.Models.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Synchronic_World.Service
{
    /// <summary>
    /// Singleton giving read-only lookups of contribution types through the context from
    /// SynchronicWorldContext.getInstance().
    /// </summary>
    public class ContributionTypeService
    {
        private static SynchronicWorldContext dbContext { get { return SynchronicWorldContext.getInstance(); } }

        private static ContributionTypeService instance;
        public static ContributionTypeService getInstance()
        {
            if (instance == null)
            {
                instance = new ContributionTypeService();
            }
            return instance;
        }
        private ContributionTypeService() { }

        /// <summary>
        /// Returns null when no contribution type has this name.
        /// </summary>
        public ContributionTypeEntity getByName(string name)
        {
            return dbContext.ContributionTypes.Where(t => t.Name == name).FirstOrDefault();
        }

        public List<ContributionTypeDto> getAll()
        {
            return ContributionTypeDto.entitiesToDtos(dbContext.ContributionTypes.ToList());
        }
    }
}
