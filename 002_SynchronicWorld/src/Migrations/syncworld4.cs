/*
 * Adds a nullable EventEntity_EventId link from UserEntities to EventEntities on apply and removes
 * it on rollback; syncworld5 performs exactly the opposite steps.
 */
namespace Synchronic_World.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class syncworld4 : DbMigration
    {
        public override void Up()
        {
            // Column, then index, then key, because the key needs the column; Down undoes them in
            // reverse.
            AddColumn("dbo.UserEntities", "EventEntity_EventId", c => c.Int());
            CreateIndex("dbo.UserEntities", "EventEntity_EventId");
            AddForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities", "EventId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities");
            DropIndex("dbo.UserEntities", new[] { "EventEntity_EventId" });
            DropColumn("dbo.UserEntities", "EventEntity_EventId");
        }
    }
}
