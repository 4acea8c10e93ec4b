/*
 * Base message whose Id is its local creation time, to the millisecond.
 */
using System;
using Talvono.Core.Infra.Actors.Hub;

namespace Talvono.Messages;

public abstract class MessageBase : IMsg
{
	public string Id { get; } = DateTime.Now.ToString("yyyy-M-d HH:mm:ss.fff");
}
