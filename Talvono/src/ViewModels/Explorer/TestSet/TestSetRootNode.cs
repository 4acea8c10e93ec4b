/*
 * Top node of a client group's test-set tree. Init rebuilds the children from the test-set
 * directory on disk, creating that directory if it is missing. New Folder adds a node for a free
 * MyCollection-based name and creates the folder. Export only logs a warning at this level.
 */
using System.Windows.Input;
using Microsoft.FSharp.Core;
using Talvono.Core;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Cs;
using Talvono.Core.Interop;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Messages;

namespace Talvono.ViewModels.Explorer.TestSet;

public class TestSetRootNode : RootNode
{
    public TestSetRootNode(ClientGroup cg, Type? clientType) : base(cg, clientType)
    {
        NewFolderCommand = CreateCommand(OnNewFolder);
        ExportCommand = CreateCommand(OnExport);
    }

    public ICommand NewFolderCommand { get; }
    public ICommand ExportCommand { get; }

    /// <summary>
    /// A whole client cannot be exported, so the user is pointed to a collection file or a folder.
    /// </summary>
    private void OnExport()
    {
        Io.Log.Warn($"Export not allowed. Please select a collection file or a folder");
    }

    private void OnNewFolder()
    {
        // Then pipes the client's test-set path into the lambda, which picks a free
        // MyCollection-based name inside it.
        var newFolderPath = TestSetStructure.getTestSetPath(ClientPath).Then(testsPath =>
        {
            var folderName = Core.Utils.getAvailableFolderName(testsPath, "MyCollection");
            return Path.Combine(testsPath, folderName);
        });

        // The node is added and the root expanded before the directory is created on disk.
        AddItem(new TestSetFolderNode(newFolderPath));

        IsExpanded = true;

        TestSetStructure.createTestSetPath(Io, newFolderPath);
    }

    public override void Init()
    {
        // Each current child is published in a RemoveTreeItemMessage before Clear empties the
        // list, so repeated calls rebuild from disk instead of adding duplicates.
        foreach (var item in Items)
            GlobalHub.publish(new RemoveTreeItemMessage(item));

        Clear();

        var cgDirPath = TestSetStructure.getTestSetPath(ClientPath);
        // CreateDirectory has no effect on an existing directory, so a missing test-set directory
        // is created and an existing one is listed as it is.
        Directory.CreateDirectory(cgDirPath);

        // Folders come first, then files, each sorted by name. Only top-level test-set files and
        // reports are listed here.
        foreach (var dir in Io.Dir.GetDirectories(cgDirPath).Select(d => Path.GetFileName(d)).Order().ToArray())
        {
            // Each child's Init runs before it is added.
            var folder = new TestSetFolderNode(Path.Combine(cgDirPath, dir));
            folder.Init();
            AddItem(folder);
        }

        // Test-set files and reports are merged and sorted by file name alone, so the two kinds
        // appear interleaved.
        foreach (var test in Io.Dir.GetFiles(cgDirPath, "*" + Ext.testSetExt, SearchOption.TopDirectoryOnly)
                     .Concat(Io.Dir.GetFiles(cgDirPath, "*" + Ext.reportExt, SearchOption.TopDirectoryOnly))
                     .Select(t => Path.GetFileName(t))
                     .Order()
                     .ToArray())
        {
            var testSet = new TestSetFileNode(Path.Combine(cgDirPath, test));
            testSet.Init();
            AddItem(testSet);
        }
    }
}
