/*
 * Launches the program through start.sh on a port and temporary run directory of its own and waits
 * until its login page answers; tests in the app collection share one instance. Scalar reads the
 * SQLite file in that directory, and Dispose sends TERM, then kills the process tree after ten
 * seconds.
 */
using System.Diagnostics;
using Microsoft.Data.Sqlite;
using Xunit;

namespace PelneTo.Tests;

/// <summary>Starts the program with the README's start command on its own ports and a fresh database.</summary>
public sealed class AppFixture : IDisposable
{
    readonly Process process;
    public string BaseUrl { get; }
    public string RunDir { get; }

    public AppFixture()
    {
        var root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        // % and * bind left to right, so the port is 20000 + (pid % 2000) * 4, between 20000 and
        // 27996; process 12345 gets 20000 + 345 * 4 = 21380.
        int port = 20000 + Environment.ProcessId % 2000 * 4;
        RunDir = Directory.CreateTempSubdirectory("pelneto-").FullName;
        BaseUrl = $"http://127.0.0.1:{port}/Screens/";
        var info = new ProcessStartInfo("bash", Path.Combine(root, "start.sh")) { WorkingDirectory = root };
        info.Environment["PORT"] = port.ToString();
        info.Environment["RUN_DIR"] = RunDir;
        process = Process.Start(info)!;
        using var http = new HttpClient();
        var until = DateTime.Now.AddMinutes(5);
        while (true)
        {
            // Result wraps a refused connection in an AggregateException, which only means the
            // server is not up yet.
            try { if (http.GetAsync(BaseUrl + "Login.aspx").Result.IsSuccessStatusCode) break; } catch (AggregateException) { }
            if (process.HasExited || DateTime.Now > until) throw new Exception("the program did not start; see " + RunDir);
            Thread.Sleep(500);
        }
    }

    public Browser NewBrowser() => new(BaseUrl);

    /// <summary>Reads one value back from the stand-in's database file.</summary>
    public object? Scalar(string sql, params (string, object)[] args)
    {
        using var db = new SqliteConnection($"Data Source={RunDir}/pelneto.db");
        db.Open();
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
        return cmd.ExecuteScalar();
    }

    public void Dispose()
    {
        Process.Start("kill", "-TERM " + process.Id).WaitForExit();
        if (!process.WaitForExit(10000)) process.Kill(true);
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture> { }
