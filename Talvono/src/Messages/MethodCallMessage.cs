/*
 * Message holding a URL, a method name and a double point, all fixed at construction.
 */
namespace Talvono.Messages;

public class MethodCallMessage : MessageBase
{
	public MethodCallMessage(string url, string method, double point) {
		Method = method;
		Point = point;
		Url = url;
	}

	public string Method { get; }

	public double Point { get; }

	public string Url { get; }
}
