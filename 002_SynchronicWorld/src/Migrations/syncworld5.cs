/*
 * Removes the EventEntity_EventId link that syncworld4 added to UserEntities and restores it on
 * rollback, so applying both leaves the schema unchanged.
 */
namespace Synchronic_World.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class syncworld5 : DbMigration
    {
        public override void Up()
        {
            // The key and index must go before the column they cover; the column's values are
            // lost.
            DropForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities");
            DropIndex("dbo.UserEntities", new[] { "EventEntity_EventId" });
            DropColumn("dbo.UserEntities", "EventEntity_EventId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.UserEntities", "EventEntity_EventId", c => c.Int());
            CreateIndex("dbo.UserEntities", "EventEntity_EventId");
            AddForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities", "EventId");
        }
    }
}
