/// <summary>
/// Reports that the game never runs on a Windows phone, as IsWindowsPhone always returns false.
/// </summary>
public static class WindowsUtils
{
    public static bool IsWindowsPhone()
    {
        return false;
    }
}
