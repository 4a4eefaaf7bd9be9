// Stand-in for Fluent.Ribbon (assembly Fluent): members the programs 001 (DataTransfer), 008 and
// 011 call that Fluent.cs lacks. The stand-in ribbon does not show its backstage menu, so IsOpen
// only keeps the value.
namespace Fluent
{
    public partial class Backstage
    {
        public bool IsOpen { get; set; }
    }
}
