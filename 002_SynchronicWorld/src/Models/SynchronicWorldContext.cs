using System.Data.Entity;
using System.Web;

namespace Synchronic_World.Models.Entities
{
    /// <summary>
    /// The Entity Framework context that every service shares, on the connection string
    /// "SynchronicWorldContext": one for each web request, as a context is not safe for two
    /// threads at once, and one for use outside a request. Navigations load lazily.
    /// </summary>
    public class SynchronicWorldContext : DbContext
    {
        private static SynchronicWorldContext instance;

        public static SynchronicWorldContext getInstance()
        {
            if (HttpContext.Current == null)
            {
                return instance ?? (instance = new SynchronicWorldContext());
            }
            var context = HttpContext.Current.Items[typeof(SynchronicWorldContext)] as SynchronicWorldContext;
            if (context == null)
            {
                context = new SynchronicWorldContext();
                HttpContext.Current.Items[typeof(SynchronicWorldContext)] = context;
            }
            return context;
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
