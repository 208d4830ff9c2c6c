/*
 * Creates UserEntityEventEntities, a join table that pairs users with events, on apply and drops
 * it on rollback.
 */
namespace Synchronic_World.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class syncworld6 : DbMigration
    {
        public override void Up()
        {
            // The composite primary key lets each user-event pair appear at most once, so user 3
            // with event 7 can have only one row; cascade delete removes that row when either the
            // user or the event is deleted.
            CreateTable(
                "dbo.UserEntityEventEntities",
                c => new
                    {
                        UserEntity_UserId = c.Int(nullable: false),
                        EventEntity_EventId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserEntity_UserId, t.EventEntity_EventId })
                .ForeignKey("dbo.UserEntities", t => t.UserEntity_UserId, cascadeDelete: true)
                .ForeignKey("dbo.EventEntities", t => t.EventEntity_EventId, cascadeDelete: true)
                .Index(t => t.UserEntity_UserId)
                .Index(t => t.EventEntity_EventId);
            
        }
        
        public override void Down()
        {
            // Keys and indexes are dropped before the table, in the reverse of the order Up
            // created them.
            DropForeignKey("dbo.UserEntityEventEntities", "EventEntity_EventId", "dbo.EventEntities");
            DropForeignKey("dbo.UserEntityEventEntities", "UserEntity_UserId", "dbo.UserEntities");
            DropIndex("dbo.UserEntityEventEntities", new[] { "EventEntity_EventId" });
            DropIndex("dbo.UserEntityEventEntities", new[] { "UserEntity_UserId" });
            DropTable("dbo.UserEntityEventEntities");
        }
    }
}
