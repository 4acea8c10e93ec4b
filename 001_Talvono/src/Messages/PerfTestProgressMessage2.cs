namespace Talvono.Messages;

public class PerfTestProgressMessage2(bool isStopped) : MessageBase
{
	public bool IsStopped { get; } = isStopped;

	/// <summary>
	/// IsRunning is always the opposite of IsStopped, and Message is chosen from the same flag.
	/// </summary>
	public bool IsRunning { get; } = !isStopped;

	public string Message { get; } =
		isStopped ? "Performance test completed" : "Performance testing is in progress...";
}
