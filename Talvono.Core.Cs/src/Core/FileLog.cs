/*
 * Appends each line, stamped with local time and its level, to one log file and echoes it to the
 * console. Pause silences both until Resume, and one lock orders every write against pausing.
 */
namespace Talvono.Core;

/// <summary>
/// Writes each line to the log file and to the console. A line that cannot be written is dropped.
/// </summary>
public class FileLog : ILogIo
{
    private readonly string _file;
    private readonly object _lock = new();
    /// <summary>
    /// Key of the pause in force; null while logging runs.
    /// </summary>
    private string? _pausedBy;

    public FileLog(string file)
    {
        _file = file;
    }

    public void Info(string message) => Write("INFO", message);

    public void Warn(string message) => Write("WARN", message);

    public void Error(string message) => Write("ERROR", message);

    public void Error(Exception exception) => Write("ERROR", exception.ToString());

    public void Pause(string key)
    {
        // Written before the key is set, so the pause notice still gets through.
        Write("INFO", $"Logging paused by {key}");
        lock (_lock) _pausedBy = key;
    }

    public void Resume()
    {
        string? key;
        lock (_lock)
        {
            key = _pausedBy;
            _pausedBy = null;
        }

        // Logged after the key is cleared, so the notice gets through. Nothing is written when no
        // pause was in force.
        if (key != null) Write("INFO", $"Logging resumed after {key}");
    }

    private void Write(string level, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}";
        lock (_lock)
        {
            if (_pausedBy != null) return;
            Console.WriteLine(line);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file)!);
                // A failing disk or denied access drops the line and does not reach the caller.
                File.AppendAllText(_file, line + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
