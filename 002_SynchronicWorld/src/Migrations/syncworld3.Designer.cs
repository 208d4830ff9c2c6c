namespace Synchronic_World.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.0.0-20911")]
    public sealed partial class syncworld3 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(syncworld3));
        
        string IMigrationMetadata.Id
        {
            get { return "201504091651216_syncworld3"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return Resources.GetString("Source"); }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
