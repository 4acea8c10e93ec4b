namespace Talvono.Core.Licensing;

public class LicenseDetails
{
    public LicenseOwner Owner { get; init; } = new();

    /// <summary>
    /// Why the licence does not count; empty once the licence service accepted it.
    /// </summary>
    public string ErrorMessage { get; internal set; } = "";

    /// <summary>
    /// True only once the licence service accepted the licence.
    /// </summary>
    public bool IsValid { get; internal set; }
}
