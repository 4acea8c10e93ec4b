/*
 * Message holding an in-progress flag, a client name and an optional client type that defaults to
 * null.
 */
using System;

namespace Talvono.Messages;

public class ClientCompileMessage : MessageBase
{
	public ClientCompileMessage(bool inprogress, string clientName, Type? clientType = null) {
		InProgress = inprogress;
		ClientName = clientName;
		ClientType = clientType;
	}

	public bool InProgress { get; }

	public string ClientName { get; }

	public Type? ClientType { get; }
}
