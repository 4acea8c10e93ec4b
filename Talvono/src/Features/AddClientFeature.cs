/*
 * Registers a compiled gRPC client with a project. The constructor only stores its inputs. Add
 * reads the method names off the client type and passes them, with the stored sources, assembly
 * path and descriptive fields, to ClientStructure.addClient.
 */
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.Features;

public class AddClientFeature
{
	private string description;
	private string dll;
	private IOs io;
	private string[] source;
	private Project project;
	private string protoOrUrl;
	private string serviceName;
	private string clientName;
	private Type clientType;

	public AddClientFeature(Project project,
		string clientName,
		string serviceName,
		string protoOrUrl,
		string description,
		string[] csFiles,
		string? dll,
		Type? clientType,
		IOs io) {
		this.project = project;
		this.clientName = clientName;
		this.serviceName = serviceName;
		this.protoOrUrl = protoOrUrl;
		this.description = description;
		source = csFiles;
		this.dll = dll!;
		this.clientType = clientType!;
		this.io = io;
	}

	/// <summary>
	///     Creates a client structure and adds  raw client source file to it
	/// </summary>
	public async Task Add() {
		// The client type is read here, so it must be set before Add runs. Only the method names
		// go on to addClient.
		string[] methods = Talvono.Grpc.ServiceClient.findMethods(clientType).Select(m => m.Name).ToArray();

		await ClientStructure.addClient(io, project, clientName, serviceName, protoOrUrl, description, source, dll,
			methods);
	}
}
