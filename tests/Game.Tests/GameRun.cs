/*
 * Starts Host.dll under dotnet as a child process, passing a temporary data folder through
 * GAME_DATA_PATH. It writes each command to standard input, then quit, and returns everything the
 * process printed. The folder lives as long as the GameRun, so repeated Play calls on one instance
 * see each other's saved data until Dispose deletes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

// Runs the start (host/) as a player would: typed commands in, printed lines out, its own saved-data folder.
public sealed class GameRun : IDisposable
{
    /// <summary>
    /// A new GUID for each instance keeps the data folders of runs apart.
    /// </summary>
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public GameRun() { Directory.CreateDirectory(DataPath); }

    public string Play(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["GAME_DATA_PATH"] = DataPath;
        using Process process = Process.Start(info);
        // Both streams are read from the start so that a full pipe cannot stall the process before
        // it exits.
        Task<string> output = process.StandardOutput.ReadToEndAsync();
        Task<string> errors = process.StandardError.ReadToEndAsync();
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("quit");
        process.StandardInput.Close();
        // After five minutes the process and its children are killed.
        if (!process.WaitForExit(300000)) process.Kill(true);
        return output.Result + errors.Result;
    }

    public void Dispose() { Directory.Delete(DataPath, true); }
}
