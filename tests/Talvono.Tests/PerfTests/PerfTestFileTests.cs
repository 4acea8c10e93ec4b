/*
 * Writes an exported client-streaming perf test into a load folder under a client's perf folder,
 * then checks both sides of the file format. Loading the project's clients must list the file as a
 * perf test group. Importing it must give back the exported settings, details, headers, method
 * name and request stream.
 */
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Tests.Grpc;
using Talvono.Tests.Shell;
using static Talvono.Tests.PerfTests.PerfTestData;

namespace Talvono.Tests.PerfTests;

public class PerfTestFileTests
{
    [Fact]
    public async Task A_perf_test_file_in_a_client_s_perf_folder_is_listed_with_the_client_and_imports_with_its_settings_and_request()
    {
        var method = await StubProtos.echoMethod("ClientStream");
        var headers = new Metadata { { "x-a", "1" } };
        var stream = requests(method, """{"text":"a","number":1}""", """{"text":"b","delayMs":5}""");
        var settings = new PerfTestSettings(PerfLoadType.RampUpLinear, 7, 3000, 250, 42, 5, 9);
        var test = create(method, [headers, null, CancellationToken.None], stream, settings);
        var project = new Project(TempAppData.NewFolder("perftests"));
        // The client has to be registered in the project so that loadClients finds it and scans
        // its perf folder.
        await ClientStructure.addClient(LocalOs.Instance, project, "echo", "talvono.test.EchoService", "", "", [], "",
            []);
        var perfPath = PerfTestStructure.getPerfPath(ClientStructure.getClientPath(project, "echo"));
        var folder = Path.Combine(perfPath, "load");
        var file = Path.Combine(Directory.CreateDirectory(folder).FullName, "stream" + Ext.perfTestExt);

        File.WriteAllText(file, new ExportPerfTestFeature(LocalOs.Instance, "", test, "").ExportToJson());
        var listed = ClientStructure.loadClients(LocalOs.Instance, project).Single().PerfTests;
        // A fresh list of the stream's own type is passed to the import, which must fill that same
        // instance; the asserts check both its identity and its contents.
        var into = Activator.CreateInstance(stream.GetType())!;
        var read = new ImportPerfTestFeature(LocalOs.Instance, file, method, into).Import();

        Assert.Equal([new PerfTestGroup(file)], listed);
        Assert.Equal(settings, read.TestData.Settings);
        Assert.Equal(test.Details, read.TestData.Details);
        // The headers must come back as exactly the one key/value pair that was exported.
        Assert.Equal(("x-a", "1"), ((Metadata)read.MethodParams[0]).Select(h => (h.Key, h.Value)).Single());
        Assert.Same(into, read.RequestStream);
        Assert.Equal(stream, read.RequestStream);
        Assert.Equal(stream.Cast<object>(), read.TestData.RequestStream);
        Assert.Equal("ClientStream", read.MethodName);
    }
}
