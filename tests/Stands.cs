using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The stand-ins in stubs/ as the tests start them: the checkout's root and drive.sh.
/// </summary>
static class Stands
{
    public static readonly string Root = FindRoot();

    /// <summary>
    /// Runs stubs/drive/drive.sh with the command and NAME=value settings; quiet, so that a drive
    /// left running keeps no pipe of the test's open.
    /// </summary>
    public static void Drive(string command, params string[] env)
    {
        var start = new ProcessStartInfo("sh", "-c \"" + Path.Combine(Root, "stubs", "drive", "drive.sh") + " " + command + " >/dev/null 2>&1\"")
        {
            UseShellExecute = false,
        };
        foreach (string e in env)
            start.EnvironmentVariables[e.Split('=')[0]] = e.Split('=')[1];
        using (Process p = Process.Start(start))
            p.WaitForExit();
    }

    static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "drive")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }
}
