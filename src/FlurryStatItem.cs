/// <summary>
/// Flurry log items; FlurryStat.VersionString prefixes the name with the version.
/// </summary>
public enum FlurryStatItem
{
}
