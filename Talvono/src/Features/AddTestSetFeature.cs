using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;

namespace Talvono.Features;

/// <summary>
/// Writes a new test set of a client's functional tests, then asks for it to be shown.
/// </summary>
public class AddTestSetFeature
{
    private readonly IOs _io;
    private readonly ClientGroup _client;
    private readonly string _name;
    private readonly string _rootPath;
    private readonly FuncTestGroup[] _tests;
    private readonly string _description;

    public AddTestSetFeature(IOs io, ClientGroup client, string name, string rootPath, FuncTestGroup[] tests,
        string description)
    {
        _io = io;
        _client = client;
        _name = name;
        _rootPath = rootPath;
        _tests = tests;
        _description = description;
    }

    /// <summary>
    /// Writes rootPath/name.tset with the tests in the given order, all active, run one after another,
    /// and publishes ShowTestSetMessage. An invalid or taken name is logged and writes nothing.
    /// </summary>
    public Task Add()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(_name) || _name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException($"Not a valid test set name: '{_name}'");
            var file = Path.Combine(_rootPath, _name + Ext.testSetExt);
            if (_io.File.Exists(file)) throw new IOException($"A test set named {_name} is in {_rootPath} already");

            var testSet = new TestSetDataParams(new TestSetDetails(_name, _description, true), _client.Path,
                _tests.Select(t => new TestSetFileParam(t.TestFile, true)).ToArray());
            TestSetStructure.createTestSetPath(_io, _rootPath);
            _io.File.WriteAllText(file, new ExportTestSetFeature(_io, _rootPath, testSet).ExportToJson());
            GlobalHub.publish(new ShowTestSetMessage(file, _client));
        }
        catch (Exception e)
        {
            _io.Log.Error(e);
        }

        return Task.CompletedTask;
    }
}
