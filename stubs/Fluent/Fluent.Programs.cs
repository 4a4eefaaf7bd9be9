// Stand-in for Fluent.Ribbon (assembly Fluent): members the programs 001 (DataTransfer), 008 and
// 011 call that Fluent.cs lacks. IsOpen tells whether the ribbon shows the backstage (its "文件"
// header is selected); setting it opens the backstage or goes back to the selected tab.
namespace Fluent
{
    public partial class Backstage
    {
        internal Ribbon Owner;
        public bool IsOpen { get => Owner?.MenuShown == true; set => Owner?.ShowMenu(value); }
    }
}
