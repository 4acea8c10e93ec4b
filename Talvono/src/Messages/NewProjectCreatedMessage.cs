/*
 * Message holding a package string and a project path, both fixed at construction.
 */
namespace Talvono.Messages;

public class NewProjectCreatedMessage : MessageBase
{
	public NewProjectCreatedMessage(string package, string projectPath) {
		Package = package;
		ProjectPath = projectPath;
	}

	public string Package { get; }

	public string ProjectPath { get; }
}
