/// <summary>
/// Declares no members and adds nothing to SharingService.
/// </summary>
public class AndroidSharingService : SharingService
{

}
