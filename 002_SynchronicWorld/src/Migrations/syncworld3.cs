/*
 * Moves the schema forward by removing the RoleEntities table, the Password column and the link
 * columns that tied UserEntities and EventEntities to each other and to roles, and moves it back
 * by rebuilding them. Entity Framework Migrations calls Up to apply this step and Down to roll it
 * back, and each method runs in dependency order so nothing is removed while something still
 * refers to it.
 */
namespace Synchronic_World.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class syncworld3 : DbMigration
    {
        /// <summary>
        /// Foreign keys go first, indexes second and columns third, because SQL Server refuses to
        /// drop a column that a foreign key or index still uses.
        /// </summary>
        public override void Up()
        {
            DropForeignKey("dbo.EventEntities", "UserEntity_UserId", "dbo.UserEntities");
            DropForeignKey("dbo.EventEntities", "UserEntity_UserId1", "dbo.UserEntities");
            DropForeignKey("dbo.UserEntities", "UserEntity_UserId", "dbo.UserEntities");
            DropForeignKey("dbo.UserEntities", "UserEntity_UserId1", "dbo.UserEntities");
            DropForeignKey("dbo.UserEntities", "UserEntity_UserId2", "dbo.UserEntities");
            DropForeignKey("dbo.EventEntities", "UserEntity_UserId2", "dbo.UserEntities");
            // RoleEntities must lose this incoming key before the DropTable at the end can
            // succeed.
            DropForeignKey("dbo.UserEntities", "Role_RoleId", "dbo.RoleEntities");
            DropForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities");
            DropForeignKey("dbo.EventEntities", "Owner_UserId", "dbo.UserEntities");
            DropForeignKey("dbo.UserEntities", "EventEntity_EventId1", "dbo.EventEntities");
            // Each index here covers exactly one column dropped below, so after this block only
            // the bare columns are left to remove.
            DropIndex("dbo.EventEntities", new[] { "UserEntity_UserId" });
            DropIndex("dbo.EventEntities", new[] { "UserEntity_UserId1" });
            DropIndex("dbo.UserEntities", new[] { "UserEntity_UserId" });
            DropIndex("dbo.UserEntities", new[] { "UserEntity_UserId1" });
            DropIndex("dbo.UserEntities", new[] { "UserEntity_UserId2" });
            DropIndex("dbo.EventEntities", new[] { "UserEntity_UserId2" });
            DropIndex("dbo.UserEntities", new[] { "Role_RoleId" });
            DropIndex("dbo.UserEntities", new[] { "EventEntity_EventId" });
            DropIndex("dbo.EventEntities", new[] { "Owner_UserId" });
            DropIndex("dbo.UserEntities", new[] { "EventEntity_EventId1" });
            // Dropping a column discards its values; Down recreates these columns but not the data
            // they held.
            DropColumn("dbo.EventEntities", "UserEntity_UserId");
            DropColumn("dbo.EventEntities", "UserEntity_UserId1");
            DropColumn("dbo.EventEntities", "UserEntity_UserId2");
            DropColumn("dbo.EventEntities", "Owner_UserId");
            DropColumn("dbo.UserEntities", "Password");
            DropColumn("dbo.UserEntities", "UserEntity_UserId");
            DropColumn("dbo.UserEntities", "UserEntity_UserId1");
            DropColumn("dbo.UserEntities", "UserEntity_UserId2");
            DropColumn("dbo.UserEntities", "Role_RoleId");
            DropColumn("dbo.UserEntities", "EventEntity_EventId");
            DropColumn("dbo.UserEntities", "EventEntity_EventId1");
            // Comes last because RoleEntities is referenced only through UserEntities.Role_RoleId,
            // whose key and column are already gone.
            DropTable("dbo.RoleEntities");
        }
        
        /// <summary>
        /// Mirrors Up in the opposite order: table, then columns, then indexes, then foreign keys,
        /// so every key finds both its column and its target already in place.
        /// </summary>
        public override void Down()
        {
            // Built before anything else because the Role_RoleId foreign key added below needs
            // RoleEntities.RoleId to exist; RoleId is an identity column, so the database assigns
            // its values.
            CreateTable(
                "dbo.RoleEntities",
                c => new
                    {
                        RoleId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.RoleId);
            
            AddColumn("dbo.UserEntities", "EventEntity_EventId1", c => c.Int());
            AddColumn("dbo.UserEntities", "EventEntity_EventId", c => c.Int());
            // Role_RoleId, Password and Owner_UserId come back as required columns; the other link
            // columns are nullable ints.
            AddColumn("dbo.UserEntities", "Role_RoleId", c => c.Int(nullable: false));
            AddColumn("dbo.UserEntities", "UserEntity_UserId2", c => c.Int());
            AddColumn("dbo.UserEntities", "UserEntity_UserId1", c => c.Int());
            AddColumn("dbo.UserEntities", "UserEntity_UserId", c => c.Int());
            AddColumn("dbo.UserEntities", "Password", c => c.String(nullable: false));
            AddColumn("dbo.EventEntities", "Owner_UserId", c => c.Int(nullable: false));
            AddColumn("dbo.EventEntities", "UserEntity_UserId2", c => c.Int());
            AddColumn("dbo.EventEntities", "UserEntity_UserId1", c => c.Int());
            AddColumn("dbo.EventEntities", "UserEntity_UserId", c => c.Int());
            CreateIndex("dbo.UserEntities", "EventEntity_EventId1");
            CreateIndex("dbo.EventEntities", "Owner_UserId");
            CreateIndex("dbo.UserEntities", "EventEntity_EventId");
            CreateIndex("dbo.UserEntities", "Role_RoleId");
            CreateIndex("dbo.EventEntities", "UserEntity_UserId2");
            CreateIndex("dbo.UserEntities", "UserEntity_UserId2");
            CreateIndex("dbo.UserEntities", "UserEntity_UserId1");
            CreateIndex("dbo.UserEntities", "UserEntity_UserId");
            CreateIndex("dbo.EventEntities", "UserEntity_UserId1");
            CreateIndex("dbo.EventEntities", "UserEntity_UserId");
            AddForeignKey("dbo.UserEntities", "EventEntity_EventId1", "dbo.EventEntities", "EventId");
            // Only this key and the Role_RoleId key are restored with cascade delete, so deleting
            // a user removes the events it owns and deleting a role removes its users.
            AddForeignKey("dbo.EventEntities", "Owner_UserId", "dbo.UserEntities", "UserId", cascadeDelete: true);
            AddForeignKey("dbo.UserEntities", "EventEntity_EventId", "dbo.EventEntities", "EventId");
            AddForeignKey("dbo.UserEntities", "Role_RoleId", "dbo.RoleEntities", "RoleId", cascadeDelete: true);
            AddForeignKey("dbo.EventEntities", "UserEntity_UserId2", "dbo.UserEntities", "UserId");
            AddForeignKey("dbo.UserEntities", "UserEntity_UserId2", "dbo.UserEntities", "UserId");
            AddForeignKey("dbo.UserEntities", "UserEntity_UserId1", "dbo.UserEntities", "UserId");
            AddForeignKey("dbo.UserEntities", "UserEntity_UserId", "dbo.UserEntities", "UserId");
            AddForeignKey("dbo.EventEntities", "UserEntity_UserId1", "dbo.UserEntities", "UserId");
            AddForeignKey("dbo.EventEntities", "UserEntity_UserId", "dbo.UserEntities", "UserId");
        }
    }
}
