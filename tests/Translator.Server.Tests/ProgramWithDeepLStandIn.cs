using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Translator.Server.Tests;

/// <summary>
/// Starts the DeepL stand-in (stubs/DeepL) on a free loopback port (port 0), and the program with
/// DeepL:ServerUrl pointing at it and one key for both.
/// </summary>
public class ProgramWithDeepLStandIn : WebApplicationFactory<Program>
{
    private const string AuthKey = "test-key";

    private readonly WebApplicationFactory<global::Program> standIn = new WebApplicationFactory<global::Program>()
        .WithWebHostBuilder(builder => builder.UseSetting("DeepL:AuthKey", AuthKey).UseUrls("http://127.0.0.1:0"));

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        standIn.UseKestrel();
        standIn.StartServer();
        builder.UseSetting("DeepL:AuthKey", AuthKey);
        builder.UseSetting("DeepL:ServerUrl", standIn.CreateClient().BaseAddress.ToString());
    }

    /// <summary>
    /// Counts the connections to the stand-in that are still open on this machine.
    /// </summary>
    public int OpenConnectionsToStandIn()
    {
        var port = standIn.CreateClient().BaseAddress.Port;
        return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
            .Count(connection => connection.RemoteEndPoint.Port == port && connection.State == TcpState.Established);
    }

    protected override void Dispose(bool disposing)
    {
        standIn.Dispose();
        base.Dispose(disposing);
    }
}
