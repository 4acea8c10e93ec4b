/*
 * Message with three independent settable load-type flags, all false by default.
 */
namespace Talvono.Messages;

public class PerfTestLoadTypeMessage : MessageBase
{
	public bool IsConstantLoadSelected { get; set; }

	public bool IsBurstLoadSelected { get; set; }

	public bool IsIncrementalLoadSelected { get; set; }
}
