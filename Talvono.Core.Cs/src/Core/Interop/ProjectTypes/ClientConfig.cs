namespace Talvono.Core.Interop.ProjectTypes;

/// <summary>
/// Settings of one client. Edited in place and saved as is.
/// </summary>
public class ClientConfig
{
    /// <summary>
    /// Address of the gRPC server.
    /// </summary>
    public string Url { get; set; } = "";
}
