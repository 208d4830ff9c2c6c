using System.Data.Entity;

namespace Synchronic_World.Models.Entities
{
    /// <summary>
    /// The one Entity Framework context that every service shares, on the connection string
    /// "SynchronicWorldContext". Navigations load lazily.
    /// </summary>
    public class SynchronicWorldContext : DbContext
    {
        private static SynchronicWorldContext instance;

        public static SynchronicWorldContext getInstance()
        {
            if (instance == null)
            {
                instance = new SynchronicWorldContext();
            }
            return instance;
        }

        private SynchronicWorldContext() : base("name=SynchronicWorldContext") { }

        public DbSet<UserEntity> Users { get; set; }
        public DbSet<EventEntity> Events { get; set; }
        public DbSet<EventTypeEntity> EventTypes { get; set; }
        public DbSet<StatusEntity> Status { get; set; }
        public DbSet<ContributionEntity> Contributions { get; set; }
        public DbSet<ContributionTypeEntity> ContributionTypes { get; set; }
    }
}
