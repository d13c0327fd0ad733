// Stand-in for MATSDK.MATEvent (Tune / MobileAppTracking SDK): a named event with its attributes.
namespace MATSDK
{
    public class MATEvent
    {
        public string name;
        public string attribute1;
    }
}
