using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Talvono.ViewModels.Explorer;

/// <summary>
/// A folder in a tree: Init lists its sub-folders and files; it is renamed in place, cut, copied,
/// pasted into and deleted.
/// </summary>
public class FolderNode : PathNode
{
    public FolderNode(string dirPath) : base(dirPath, false)
    {
        Icon = Application.Current?.FindResource("Icon.Folder") as Geometry;
    }

    public Geometry? Icon { get; }

    /// <summary>
    /// The files Init lists.
    /// </summary>
    protected virtual string FilePattern => "*";

    /// <summary>
    /// Lists the sub-folders, then the files, each by name.
    /// </summary>
    public override void Init()
    {
        Clear();
        if (!Io.Dir.Exists(FullPath))
        {
            return;
        }

        foreach (var dir in Io.Dir.GetDirectories(FullPath).Order())
        {
            var folder = CreateFolderNode(dir);
            folder.Init();
            AddItem(folder);
        }

        foreach (var file in Io.Dir.GetFiles(FullPath, FilePattern, SearchOption.TopDirectoryOnly).Order())
        {
            if (CreateFileNode(file) is { } node)
            {
                node.Init();
                AddItem(node);
            }
        }
    }

    /// <summary>
    /// The folder now lies at newPath: its title and the paths of everything below it follow.
    /// </summary>
    public void UpdateFolderPath(string newPath)
    {
        var oldPath = FullPath;
        SetPath(newPath);
        foreach (var item in Items)
        {
            switch (item)
            {
                case FolderNode folder:
                    folder.UpdateFolderPath(Path.Combine(newPath, Path.GetRelativePath(oldPath, folder.FullPath)));
                    break;
                case FileNode file:
                    file.UpdateFilePath(Path.Combine(newPath, Path.GetRelativePath(oldPath, file.FullPath)));
                    break;
            }
        }
    }

    /// <summary>
    /// A node of the same kind as this one.
    /// </summary>
    protected virtual FolderNode CreateFolderNode(string dirPath) =>
        (FolderNode)Activator.CreateInstance(GetType(), dirPath)!;

    /// <summary>
    /// The file node beside this kind of folder node (FooFolderNode lists FooFileNode), or none.
    /// </summary>
    protected virtual FileNode? CreateFileNode(string filePath)
    {
        var name = GetType().FullName!;
        var fileType = name.EndsWith("FolderNode", StringComparison.Ordinal)
            ? GetType().Assembly.GetType(name[..^"FolderNode".Length] + "FileNode")
            : null;
        return fileType != null && typeof(FileNode).IsAssignableFrom(fileType)
            ? (FileNode)Activator.CreateInstance(fileType, filePath)!
            : null;
    }

    protected override void MoveTo(string newPath)
    {
        Directory.Move(FullPath, newPath);
        UpdateFolderPath(newPath);
    }

    protected override void DeleteFromDisk() => Io.Dir.Delete(FullPath, true);
}
