using System.IO.Compression;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Utils;

namespace Talvono.Features;

/// <summary>
/// Zip files that carry a project's parts to another project: a client is exported with its folder.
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
}
