using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Features;

/// <summary>
/// Saves updates to the client configuration. The updates must be done to the Instance and not replaced completely.
/// e.g Save client settings after updating the grpc server url. 
/// </summary>
public class SaveClientConfigFeature
{
    private readonly string _clientConfigFile;
    private readonly ClientConfig _cfg;
    private readonly IOs _io;

    public SaveClientConfigFeature(string clientConfigFile, ClientConfig cfg, IOs io)
    {
        _clientConfigFile = clientConfigFile;
        _cfg = cfg;
        _io = io;
    }

    /// <summary>
    /// Writes the same ClientConfig instance given to the constructor, so changes only get saved if
    /// callers mutate that instance rather than replace it.
    /// </summary>
    public async Task Save()
    {
        await ClientStructure.updateClientConfig(_io, _clientConfigFile, _cfg);
    }
}
