using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// Starts the SQL Server stand-in (stubs/SqlServer) on a free local port with its own data folder, and ends it.
public sealed class SqlServerFixture : IDisposable
{
    public readonly int Port;
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
    private readonly Process process;

    public SqlServerFixture()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "SqlServer")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        string dll = Directory.GetFiles(Path.Combine(dir, "stubs", "SqlServer", "bin"), "SqlServer.dll", SearchOption.AllDirectories)[0];
        process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + Port + " \"" + DataDir + "\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        });
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("listening")) { }
    }

    public string ServerName
    {
        get { return "127.0.0.1," + Port; }
    }

    public void Dispose()
    {
        try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}

[CollectionDefinition("sql")]
public class SqlCollection : ICollectionFixture<SqlServerFixture>
{
}
