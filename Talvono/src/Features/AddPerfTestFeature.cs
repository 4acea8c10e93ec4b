using System.Reflection;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Writes a new draft performance test of a client's method, rootPath/name.pt with the default
/// settings, then publishes ShowPerfTestMessage with the client holding the new test (see
/// <see cref="AddTestFeature.Add"/>).
/// </summary>
public class AddPerfTestFeature(IOs io, ClientGroup client, string name, string rootPath, string clientName,
    string methodName, string description)
    : AddTestFeature(io, client, name, rootPath, clientName, methodName, description, Ext.perfTestExt)
{
    protected override void Write(string file, MethodInfo method)
    {
        var draft = PerfTestJson.draft(method, new PerfTestDetails(_name, _description));

        _io.Dir.CreateDirectory(_rootPath);
        _io.File.WriteAllText(file, new ExportPerfTestFeature(_io, _rootPath, draft, _client.Path).ExportToJson());
        GlobalHub.publish(new ShowPerfTestMessage(file,
            _client with { PerfTests = [.. _client.PerfTests, new PerfTestGroup(file)] }));
    }
}
