/*
 * Writes a functional test of RoundtripAsync to a file with ExportFuncTestFeature and reads it
 * back with ImportFuncTestFeature. It checks that the request, headers, deadline, cancellation
 * token, expected response, details and rules come back equal. The same JSON is parsed as both the
 * request and the expected response.
 */
using Grpc.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Features;
using Talvono.Tests.Shell;
using Talvono.Tests.Types;
using static Talvono.Tests.FuncTests.FuncTestData;

namespace Talvono.Tests.FuncTests;

public class FuncTestFileTests
{
    [Fact]
    public async Task A_test_file_written_by_the_export_imports_with_the_same_request_and_expected_response()
    {
        var method = await TypesProtos.typesMethod("RoundtripAsync");
        const string json = """
            {"text":"hi","data":"AAEC/w==","when":"2024-05-06T07:08:09.123Z","timeout":"1.5s","tags":["a"],
             "namedItems":{"k":{"name":"n","color":"COLOR_RED"}},"optionalInt32":7,"choiceNumber":3}
            """;
        var request = message(requestType(method), json);
        // One text header and one binary header; under the gRPC convention the "-bin" suffix marks
        // a binary entry.
        var headers = new Metadata { { "x-a", "1" }, { "x-b-bin", new byte[] { 0, 255 } } };
        var deadline = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        var expected = message(responseType(method), json);
        var test = create(method, [request, headers, deadline, CancellationToken.None], null, expected, true,
            rule("$.Response.Text", "hi"));
        var file = Path.Combine(TempAppData.NewFolder("functests"), "roundtrip" + Ext.funcTestExt);

        File.WriteAllText(file, new ExportFuncTestFeature(LocalOs.Instance, "", test, "").ExportToJson());
        var read = new ImportFuncTestFeature(LocalOs.Instance, file, method).Import();

        Assert.Equal(request, read.MethodParams[0]);
        // Entries are compared as key and value, with binary values turned into base64 text so
        // that both kinds compare as strings.
        Assert.Equal(headers.Select(h => (h.Key, h.IsBinary ? Convert.ToBase64String(h.ValueBytes) : h.Value)),
            ((Metadata)read.MethodParams[1]).Select(h => (h.Key, h.IsBinary ? Convert.ToBase64String(h.ValueBytes) : h.Value)));
        Assert.Equal(deadline, read.MethodParams[2]);
        // CancellationToken.None should come back as a token that cannot be cancelled.
        Assert.False(((CancellationToken)read.MethodParams[3]).CanBeCanceled);
        Assert.Equal(expected, read.ExpectedResponse);
        Assert.Equal(test.Details, read.TestData.Details);
        Assert.Equal(test.Validations.Rules, read.TestData.Validations.Rules);
        Assert.True(read.TestData.Validations.CanCompareResponses);
        Assert.Equal("RoundtripAsync", read.MethodName);
    }
}
