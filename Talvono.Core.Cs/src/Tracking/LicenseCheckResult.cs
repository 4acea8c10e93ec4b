using System.Runtime.Serialization;

namespace Talvono.Core.Cs.Tracking;

/// <summary>
/// Reply of <see cref="IBraviNoService.IsLicenseValid" />.
/// </summary>
[DataContract(Namespace = "http://www.bravino.example/svc")]
public class LicenseCheckResult
{
    /// <summary>
    /// Member names and the contract namespace must match the service's reply, or values stay at
    /// their defaults.
    /// </summary>
    [DataMember]
    public bool IsValid { get; set; }

    [DataMember]
    public string Message { get; set; } = "";
}
