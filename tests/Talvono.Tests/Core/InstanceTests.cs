/*
 * Reads values out of a JSON string by JSONPath with Instance.jsonSelectObject, whose F# result
 * gives ResultValue on a match and IsError for a path that matches nothing.
 */
using Talvono.Core;

namespace Talvono.Tests.Core;

public class InstanceTests
{
    [Fact]
    public void Json_path_gives_the_value_and_a_missing_path_an_error()
    {
        const string json = """{ "Details": { "Name": "login", "Created": "2024-01-02T03:04:05Z" } }""";

        Assert.Equal("login", Instance.jsonSelectObject<string>("$.Details.Name", json).ResultValue);
        Assert.Equal("2024-01-02T03:04:05Z", Instance.jsonSelectObject<string>("$.Details.Created", json).ResultValue);
        Assert.True(Instance.jsonSelectObject<string>("$.Details.Missing", json).IsError);
    }
}
