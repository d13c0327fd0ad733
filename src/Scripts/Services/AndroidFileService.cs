/// <summary>
/// Declares no members; FileService creates it on Android, where it behaves like the
/// PlayerPrefs-backed base.
/// </summary>
public class AndroidFileService : FileService
{

}
