// Stand-in for Steamworks.EOverlayToStoreFlag (Steamworks.NET): what the store overlay does with the app it shows.
namespace Steamworks
{
    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_AddToCartAndShow = 2
    }
}
