/// <summary>
/// An enum of three target platform names.
/// </summary>
public enum CurrentPlatform
{
    Android, iOS, WP8
}
