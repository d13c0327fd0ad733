// Stand-in for Steamworks.DlcInstalled_t (Steamworks.NET): callback sent when a DLC finished installing.
namespace Steamworks
{
    public struct DlcInstalled_t
    {
        public AppId_t m_nAppID;
    }
}
