// Runs the host program as its own process with its own prefs and server files, feeds it a
// command script and gives back what it printed.
using System;
using System.Diagnostics;
using System.IO;

public class HostRun
{
    public readonly string Dir = Directory.CreateTempSubdirectory("hostrun").FullName;

    public string Prefs => Path.Combine(Dir, "prefs.json");
    public string Server => Path.Combine(Dir, "server.json");

    public string Run(string script, string options = "")
    {
        var host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{host}\" --prefs \"{Prefs}\" --server \"{Server}\" --seed 1 {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(script.Replace("\r", string.Empty).Trim() + "\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(120000))
            process.Kill(true);
        return output + error.Result;
    }
}
