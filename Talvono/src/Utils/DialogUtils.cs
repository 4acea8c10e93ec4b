/*
 * Shows file and folder pickers over the desktop main window and turns the picked items into local
 * paths. Each picker first asks StorageProvider; when there is no classic desktop lifetime or no
 * main window, it returns (false, empty) without showing anything. Picked items that have no local
 * path are dropped, so a pick made up only of such items also counts as nothing chosen.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;

namespace Talvono.Utils;

/// <summary>
/// File and folder pickers shown over the main window. Each returns whether something was chosen
/// and the local paths; a cancelled dialog gives (false, empty).
/// </summary>
public static class DialogUtils
{
    public static async Task<(bool selected, string[] files)> OpenFile(string title, string filterName, string[] patterns, bool allowMultiple)
    {
        if (StorageProvider() is not { } storage)
        {
            return (false, []);
        }

        var picked = await storage.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = title,
            AllowMultiple = allowMultiple,
            FileTypeFilter = [new FilePickerFileType(filterName) { Patterns = patterns }],
        });

        var files = LocalPaths(picked);
        // The result counts as selected only when at least one picked item had a local path.
        return (files.Length > 0, files);
    }

    public static async Task<(bool selected, string folder)> OpenFolder(string title)
    {
        if (StorageProvider() is not { } storage)
        {
            return (false, "");
        }

        var picked = await storage.OpenFolderPickerAsync(new FolderPickerOpenOptions
        {
            Title = title,
            AllowMultiple = false,
        });

        var folders = LocalPaths(picked);
        // AllowMultiple is false, so only the first local folder path is taken.
        return folders.Length > 0 ? (true, folders[0]) : (false, "");
    }

    public static async Task<(bool selected, string file)> SaveFile(string title, string suggestedName, string filterName, string[] patterns)
    {
        if (StorageProvider() is not { } storage)
        {
            return (false, "");
        }

        var picked = await storage.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            Title = title,
            SuggestedFileName = suggestedName,
            DefaultExtension = patterns.Length > 0 ? Path.GetExtension(patterns[0]).TrimStart('.') : null,
            FileTypeChoices = [new FilePickerFileType(filterName) { Patterns = patterns }],
            ShowOverwritePrompt = true,
        });

        // A dismissed dialog yields null, and so does a file without a local path; both give
        // (false, "").
        var file = picked?.TryGetLocalPath();
        return file is null ? (false, "") : (true, file);
    }

    private static IStorageProvider? StorageProvider()
        => (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow?.StorageProvider;

    private static string[] LocalPaths(IEnumerable<IStorageItem> items)
        => items.Select(i => i.TryGetLocalPath()).OfType<string>().ToArray();
}
