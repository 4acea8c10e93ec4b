/*
 * Applies folder change messages to an explorer tree rooted at a base node and base path. Delete
 * and Rename each act on one visited item. Create walks down from the base node, reusing child
 * folders matched by title and building missing ones through the supplied factory.
 */
using System;
using System.IO;
using System.Linq;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer;

public class FolderChange<TFolder> where TFolder : FolderNode
{
    private readonly IExplorerItem baseNode;
    private readonly string basePath;

    public FolderChange(IExplorerItem baseNode, string basePath)
    {
        this.baseNode = baseNode;
        this.basePath = basePath;
    }

    public void Delete(IExplorerItem item, FileChangeMessage msg)
    {
        var folder = item as FolderNode;
        // Only the folder whose path equals the message path exactly is detached from its parent.
        if (folder != null && folder.FullPath == msg.FullPath)
        {
            folder.Parent?.Items.Remove(folder);
        }
    }

    public void Rename(IExplorerItem item, FileChangeMessage msg)
    {
        var folder = (FolderNode)item;

        // folder is not contained in the renamed folder
        if (Path.GetRelativePath(msg.OldFullPath, folder.FullPath).StartsWith(".."))
        {
            return;
        }

        // Example: old /p/a, new /p/x and folder /p/a/b give /p/x/b, so the renamed folder and
        // every folder below it are updated.
        var newFullPath = folder.FullPath.Replace(msg.OldFullPath, msg.FullPath);
        folder.UpdateFolderPath(newFullPath);
    }

    public void Create(IExplorerItem item, FileChangeMessage msg, Func<string, TFolder> newFolder)
    {
        // A message for the base folder itself creates nothing.
        if (basePath == msg.FullPath)
        {
            return;
        }

        var folderNameToCreate = Path.GetRelativePath(basePath, msg.FullPath);

        // folder doesn't belong to this node
        if (folderNameToCreate.StartsWith(".."))
        {
            return;
        }

        // Example: base /p and message /p/a/b give parts a and b. A child titled a is reused, and
        // b is created under a's path.
        var folderParts = folderNameToCreate.Split(Path.DirectorySeparatorChar,
            StringSplitOptions.RemoveEmptyEntries);

        var node = this.baseNode;
        var baseDir = basePath;

        foreach (var folderName in folderParts)
        {
            var existingNode = node.Items.FirstOrDefault(i =>
            {
                var current = i as FolderNode;
                return current != null && current.Title == folderName;
            });

            if (existingNode == null)
            {
                baseDir = Path.Combine(baseDir, folderName);
                var newNode = newFolder(baseDir);
                newNode.Init();
                existingNode = newNode;

                ((NodeBase)node).AddItem(existingNode);
                node.IsExpanded = true;
            }

            // Continuing from the matched node's own path keeps later segments under that folder's
            // actual location.
            baseDir = ((FolderNode)existingNode).FullPath;
            node = existingNode;
        }
    }
}
