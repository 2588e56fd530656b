using System;
using System.IO;
using System.Windows.Forms;

internal static class Log
{
    private static readonly object sync = new object();

    /// <summary>
    /// Appends a dated line to the log file in the resource directory; show also puts the text
    /// in a message box, and error marks the line as an error.
    /// </summary>
    internal static void Write(string text, bool show, bool error)
    {
        string directory = Environment.ExpandEnvironmentVariables(AppConstants.ResourceDirectory);
        string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, error ? "ERROR" : "INFO", text, Environment.NewLine);
        lock (sync)
        {
            Directory.CreateDirectory(directory);
            File.AppendAllText(Path.Combine(directory, "log.txt"), line);
        }

        if (show)
        {
            MessageBox.Show(text);
        }
    }
}
