using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.Core.Licensing;

/// <summary>
/// The app's licence changed, e.g. the licence service refused it.
/// </summary>
public record LicenseUpdatedMessage(License NewLicense, string LicenseFile) : IMsg;
