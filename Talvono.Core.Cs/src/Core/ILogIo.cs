namespace Talvono.Core;

public interface ILogIo
{
    void Info(string message);

    void Warn(string message);

    void Error(string message);

    void Error(Exception exception);

    /// <summary>
    /// Nothing is logged until Resume.
    /// </summary>
    void Pause(string key);

    /// <summary>
    /// Does nothing when logging is not paused.
    /// </summary>
    void Resume();
}
