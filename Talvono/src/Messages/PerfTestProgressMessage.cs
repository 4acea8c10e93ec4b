/*
 * Reports a performance test run's state; IsDone sets stopped, running and the status text
 * together.
 */
namespace Talvono.Messages;

public class PerfTestProgressMessage(bool IsDone) : MessageBase
{
	public bool IsStopped { get; } = IsDone;

	public bool IsRunning { get; } = !IsDone;

	public string Message { get; } =
		IsDone ? "Performance test completed" : "Performance testing is in progress...";
}
