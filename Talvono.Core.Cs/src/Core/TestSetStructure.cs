using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Core;

/// <summary>
/// Where a client's test sets lie, and their files: JSON holding
/// { "Details": { "Name", "Description", "RunSequentially" }, "Tests": [ { "File", "IsActive" } ] },
/// the tests in run order, each file relative to the client folder ("/" separated) so that a set moves
/// with its client; a file outside the client folder keeps its full path.
/// </summary>
public static class TestSetStructure
{
    /// <summary>
    /// Root folder of a client's test sets and their reports.
    /// </summary>
    public static string getTestSetPath(string clientPath) => Path.Combine(clientPath, "TestSets");

    public static void createTestSetPath(IOs io, string path) => io.Dir.CreateDirectory(path);

    /// <summary>
    /// The text of a test set file.
    /// </summary>
    public static string testSetJson(TestSetDataParams data) =>
        new JObject
        {
            ["Details"] = new JObject
            {
                ["Name"] = data.Details.Name,
                ["Description"] = data.Details.Description,
                ["RunSequentially"] = data.Details.RunSequentially,
            },
            ["Tests"] = new JArray(data.Files.Select(f => new JObject
            {
                ["File"] = relativePath(data.ClientPath, f.File),
                ["IsActive"] = f.IsActive,
            })),
        }.ToString(Formatting.Indented);

    /// <summary>
    /// A test set file, its tests with full paths below clientPath.
    /// </summary>
    public static FSharpResult<TestSetDataParams, Exception> readTestSet(IOs io, string testSetFile, string clientPath)
    {
        try
        {
            var json = JObject.Parse(io.File.ReadAllText(testSetFile));
            var details = json["Details"] as JObject ?? throw new InvalidDataException($"{testSetFile} is no test set");
            var files = (json["Tests"] as JArray ?? [])
                .Select(t => new TestSetFileParam(fullPath(clientPath, (string?)t["File"] ?? ""),
                    (bool?)t["IsActive"] ?? true))
                .ToArray();
            return FSharpResult<TestSetDataParams, Exception>.NewOk(new TestSetDataParams(
                new TestSetDetails((string?)details["Name"] ?? "", (string?)details["Description"] ?? "",
                    (bool?)details["RunSequentially"] ?? true), clientPath, files));
        }
        catch (Exception e)
        {
            return FSharpResult<TestSetDataParams, Exception>.NewError(e);
        }
    }

    public static FSharpResult<TestSetDetails, Exception> getTestSetDetails(IOs io, string testSetFile)
    {
        var read = readTestSet(io, testSetFile, "");
        return read.IsOk
            ? FSharpResult<TestSetDetails, Exception>.NewOk(read.ResultValue.Details)
            : FSharpResult<TestSetDetails, Exception>.NewError(read.ErrorValue);
    }

    /// <summary>
    /// The set's tests in run order: whether each is active, and its file. A file that cannot be read
    /// is logged and has none.
    /// </summary>
    public static (bool isActive, string file)[] getFuncTests(IOs io, string testSetFile, string clientPath)
    {
        var read = readTestSet(io, testSetFile, clientPath);
        if (read.IsOk) return read.ResultValue.Files.Select(f => (f.IsActive, f.File)).ToArray();
        io.Log.Error(read.ErrorValue);
        return [];
    }

    private static string relativePath(string clientPath, string file)
    {
        if (string.IsNullOrEmpty(clientPath)) return file;
        var relative = Path.GetRelativePath(clientPath, file);
        return relative.StartsWith("..") || Path.IsPathRooted(relative)
            ? file
            : relative.Replace(Path.DirectorySeparatorChar, '/');
    }

    private static string fullPath(string clientPath, string file)
    {
        var path = file.Replace('/', Path.DirectorySeparatorChar);
        return Path.IsPathRooted(path) ? path : Path.Combine(clientPath, path);
    }
}
