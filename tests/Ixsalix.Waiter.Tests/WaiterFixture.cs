using System.Diagnostics;
using System.Net.Sockets;
using Ixsalix.Waiter.Device;
using Talrora.Net;

namespace Ixsalix.Waiter.Tests;

/// <summary>
/// The app on the device's stand-in, with the till host's stand-in serving the sample data, as
/// stubs/start-waiter runs them.
/// </summary>
public sealed class WaiterFixture : IDisposable
{
    // bin/<configuration>/net10.0 of this test project, and the repository root above it.
    private static readonly DirectoryInfo Output = new(AppContext.BaseDirectory.TrimEnd('/'));
    public static readonly string Root = Output.Parent.Parent.Parent.Parent.Parent.FullName;

    public static string Stub(string name) => Path.Combine(Root, "stubs", name, "bin", Output.Parent.Name, "net10.0", name + ".dll");

    private readonly Process m_server;

    public WaiterFixture()
    {
        // The app's UDP listener joins its group on the interface that has a default gateway: that must
        // be the project's own network namespace (stubs/lan), never this machine's real interface.
        var lan = Environment.GetEnvironmentVariable("WAITER_LAN_ADDRESS");
        Assert.True(lan != null && lan == IpAddress.GetLocalIPv4IPv6().ipv4, "run the tests through stubs/lan");

        m_server = Process.Start("dotnet", $"{Stub("HostApi")} --urls http://127.0.0.1:5000 --Logging:LogLevel:Default=Warning {Path.Combine(Root, "stubs", "HostApi", "sample-data.json")}");
        for (var i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
        Assert.True(Listening(), "the till host's stand-in did not start");

        AppData = Directory.CreateTempSubdirectory("waiter-").FullName;
        Device = new DeviceHost(AppData);
    }

    private static bool Listening()
    {
        try { using var client = new TcpClient("127.0.0.1", 5000); return true; }
        catch (SocketException) { return false; }
    }

    public string AppData { get; }

    public DeviceHost Device { get; }

    public void Dispose() => m_server.Kill();
}
