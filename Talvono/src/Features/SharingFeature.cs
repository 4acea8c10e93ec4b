using System.IO.Compression;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Utils;

namespace Talvono.Features;

/// <summary>
/// Zip files that carry a project's parts to another project: a client is exported with its folder,
/// tests with their paths below the client's tests or perf folder.
/// </summary>
public class SharingFeature
{
    /// <summary>
    /// Asks where to write a zip; null when the user cancels.
    /// </summary>
    public async Task<string?> GetZipFile(string suggestedName)
    {
        var (selected, file) = await DialogUtils.SaveFile("Export", suggestedName, "Zip (*.zip)", ["*.zip"]);
        return selected ? file : null;
    }

    /// <summary>
    /// Asks where to write a zip, suggesting suggestedName, writes it with share and logs how that
    /// went; does nothing when the user cancels.
    /// </summary>
    public async Task Export(IOs io, string suggestedName, Func<string, FSharpResult<string, Exception>> share)
    {
        var zipFile = await GetZipFile(suggestedName);
        if (string.IsNullOrEmpty(zipFile))
        {
            return;
        }

        var result = share(zipFile);
        if (result.IsOk)
        {
            io.Log.Info($"Export created: {zipFile}");
        }
        else
        {
            io.Log.Error(result.ErrorValue);
        }
    }

    /// <summary>
    /// Writes the client's folder, under its name, into zipFile (replacing it); gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ExportClient(IOs io, string zipFile, ClientGroup client)
    {
        try
        {
            File.Delete(zipFile);
            ZipFile.CreateFromDirectory(client.Path, zipFile, CompressionLevel.Optimal, true);
            return FSharpResult<string, Exception>.NewOk(zipFile);
        }
        catch (Exception e)
        {
            return FSharpResult<string, Exception>.NewError(e);
        }
    }

    /// <summary>
    /// Adds the client exported in zipFile to project under its name; refuses a name the project
    /// has already. Gives the client's name.
    /// </summary>
    public FSharpResult<string, Exception> ImportClient(IOs io, string zipFile, Project project)
    {
        var check = Path.Combine(Path.GetTempPath(), "talvono-import-" + Guid.NewGuid().ToString("N"));
        try
        {
            ZipFile.ExtractToDirectory(zipFile, check);
            var clients = ClientStructure.loadClients(io, new Project(check));
            if (clients.Length != 1 || Directory.GetFileSystemEntries(check).Length != 1)
            {
                throw new InvalidDataException($"{Path.GetFileName(zipFile)} does not hold one exported client");
            }

            var name = clients[0].Name;
            var target = ClientStructure.getClientPath(project, name);
            if (io.Dir.Exists(target) || io.File.Exists(target))
            {
                throw new IOException($"The project already has a client named {name}");
            }

            ZipFile.ExtractToDirectory(zipFile, project.Path);
            return FSharpResult<string, Exception>.NewOk(name);
        }
        catch (Exception e)
        {
            return FSharpResult<string, Exception>.NewError(e);
        }
        finally
        {
            if (Directory.Exists(check))
            {
                Directory.Delete(check, true);
            }
        }
    }

    /// <summary>
    /// Writes the functional test files into zipFile (replacing it); gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ShareFilesFuncTests(IOs io, string zipFile, string[] files,
        ClientGroup client) =>
        Share(zipFile, files, FuncTestStructure.getTestsPath(client.Path));

    /// <summary>
    /// Writes the functional test files of the folders and the folders below into zipFile (replacing
    /// it); gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ShareFoldersFuncTests(IOs io, string zipFile, string[] folders,
        ClientGroup client) =>
        Share(zipFile, folders.SelectMany(f => Directory.GetFiles(f, "*" + Ext.funcTestExt, SearchOption.AllDirectories)),
            FuncTestStructure.getTestsPath(client.Path));

    /// <summary>
    /// Adds the functional tests of a zip written by ShareFilesFuncTests or ShareFoldersFuncTests to
    /// the client's tests folder; refuses a zip holding other files or a test that is there already.
    /// Gives the tests folder.
    /// </summary>
    public FSharpResult<string, Exception> ImportFuncTests(IOs io, string zipFile, ClientGroup client) =>
        Import(zipFile, FuncTestStructure.getTestsPath(client.Path), Ext.funcTestExt);

    /// <summary>
    /// Writes the performance test files into zipFile (replacing it); gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ShareFilesPerfTests(IOs io, string zipFile, string[] files,
        ClientGroup client) =>
        Share(zipFile, files, PerfTestStructure.getPerfPath(client.Path));

    /// <summary>
    /// Writes the performance test files of the folders and the folders below into zipFile (replacing
    /// it); gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ShareFoldersPerfTests(IOs io, string zipFile, string[] folders,
        ClientGroup client) =>
        Share(zipFile, folders.SelectMany(f => Directory.GetFiles(f, "*" + Ext.perfTestExt, SearchOption.AllDirectories)),
            PerfTestStructure.getPerfPath(client.Path));

    /// <summary>
    /// Adds the performance tests of a zip written by ShareFilesPerfTests or ShareFoldersPerfTests to
    /// the client's perf folder; refuses a zip holding other files or a test that is there already.
    /// Gives the perf folder.
    /// </summary>
    public FSharpResult<string, Exception> ImportPerfTests(IOs io, string zipFile, ClientGroup client) =>
        Import(zipFile, PerfTestStructure.getPerfPath(client.Path), Ext.perfTestExt);

    /// <summary>
    /// Writes the test set files into zipFile (replacing it); gives zipFile. A set names its tests
    /// relative to the client folder, so it runs in any client that has the same tests.
    /// </summary>
    public FSharpResult<string, Exception> ShareFilesTestSets(IOs io, string zipFile, string[] files,
        ClientGroup client) =>
        Share(zipFile, files, TestSetStructure.getTestSetPath(client.Path));

    /// <summary>
    /// Writes the test set files of the folders and the folders below into zipFile (replacing it);
    /// gives zipFile.
    /// </summary>
    public FSharpResult<string, Exception> ShareFoldersTestSets(IOs io, string zipFile, string[] folders,
        ClientGroup client) =>
        Share(zipFile, folders.SelectMany(f => Directory.GetFiles(f, "*" + Ext.testSetExt, SearchOption.AllDirectories)),
            TestSetStructure.getTestSetPath(client.Path));

    /// <summary>
    /// Adds the test sets of a zip written by ShareFilesTestSets or ShareFoldersTestSets to the
    /// client's test set folder; refuses a zip holding other files or a set that is there already.
    /// Gives the test set folder.
    /// </summary>
    public FSharpResult<string, Exception> ImportTestSets(IOs io, string zipFile, ClientGroup client) =>
        Import(zipFile, TestSetStructure.getTestSetPath(client.Path), Ext.testSetExt);

    /// <summary>
    /// Each file goes in by its path below root (by its name when it lies elsewhere).
    /// </summary>
    private static FSharpResult<string, Exception> Share(string zipFile, IEnumerable<string> files, string root)
    {
        try
        {
            File.Delete(zipFile);
            using var zip = ZipFile.Open(zipFile, ZipArchiveMode.Create);
            foreach (var file in files.Distinct())
            {
                var relative = Path.GetRelativePath(root, file);
                var name = relative.StartsWith("..") || Path.IsPathRooted(relative) ? Path.GetFileName(file) : relative;
                zip.CreateEntryFromFile(file, name.Replace(Path.DirectorySeparatorChar, '/'), CompressionLevel.Optimal);
            }

            return FSharpResult<string, Exception>.NewOk(zipFile);
        }
        catch (Exception e)
        {
            return FSharpResult<string, Exception>.NewError(e);
        }
    }

    private static FSharpResult<string, Exception> Import(string zipFile, string root, string extension)
    {
        try
        {
            using var zip = ZipFile.OpenRead(zipFile);
            var files = zip.Entries.Where(e => e.Name != "").ToArray();
            if (files.Length == 0 || files.Any(e => Path.GetExtension(e.Name) != extension))
            {
                throw new InvalidDataException($"{Path.GetFileName(zipFile)} does not hold {extension} files only");
            }

            var there = files.Where(e => File.Exists(Path.Combine(root, e.FullName))).Select(e => e.FullName).ToArray();
            if (there.Length > 0)
            {
                throw new IOException($"{root} has {string.Join(", ", there)} already");
            }

            Directory.CreateDirectory(root);
            zip.ExtractToDirectory(root);
            return FSharpResult<string, Exception>.NewOk(root);
        }
        catch (Exception e)
        {
            return FSharpResult<string, Exception>.NewError(e);
        }
    }
}
