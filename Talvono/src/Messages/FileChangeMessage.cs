/*
 * Message wrapping one file system change: the new and old full paths and the WatcherChangeTypes
 * value, all fixed at construction.
 */
using System.IO;

namespace Talvono.Messages;

public class FileChangeMessage : MessageBase
{
	public FileChangeMessage(string fullPath, string oldFullPath, WatcherChangeTypes changeType) {
		ChangeType = changeType;
		FullPath = fullPath;
		OldFullPath = oldFullPath;
	}

	public WatcherChangeTypes ChangeType { get; }

	public string FullPath { get; }

	public string OldFullPath { get; }
}
