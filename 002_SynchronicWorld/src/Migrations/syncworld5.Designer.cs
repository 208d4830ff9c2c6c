namespace Synchronic_World.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.0.0-20911")]
    public sealed partial class syncworld5 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(syncworld5));
        
        string IMigrationMetadata.Id
        {
            get { return "201504091657461_syncworld5"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
