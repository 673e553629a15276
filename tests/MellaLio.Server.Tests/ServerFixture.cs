using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

/// <summary>
/// Runs the real MellaLio.Server.exe (found beside the test assembly) under Mono as a process of
/// its own, on a free port, with its own folder: a copy of the exe, its .exe.config (port, files,
/// wake address 127.0.0.1 and a free WakePort), PowerConfiguration.xml, Clients.xml and the
/// directory file it gets as MELLALIO_DIRECTORY. Nothing in the test process is changed.
/// Link it from other test projects: &lt;Compile Include="..\MellaLio.Server.Tests\ServerFixture.cs" /&gt;
/// (they need a ProjectReference to the server and a Reference to System.ServiceModel).
/// </summary>
public sealed class ServerFixture : IDisposable
{
    /// <summary>The directory used when none is given: domain corp.test (CORP), computers WS01..WS06.</summary>
    public const string DefaultDirectory = @"<directory><domain name='corp.test' netbios='CORP'><computer name='WS01'/>
<computer name='WS02'/><computer name='WS03'/><computer name='WS04'/><computer name='WS05'/><computer name='WS06'/>
</domain></directory>";

    Process _process;

    public string Folder { get; private set; }
    public string DirectoryFile { get; private set; }
    public int Port { get; private set; }
    /// <summary>The UDP port on 127.0.0.1 that the server sends Wake-on-LAN packets to.</summary>
    public int WakePort { get; private set; }
    /// <summary>"localhost:PORT", the server as the client agent and the manager name it.</summary>
    public string Address { get { return "localhost:" + Port; } }
    public string ClientServiceUrl { get { return "http://" + Address + "/ClientService"; } }
    public string ManagerServiceUrl { get { return "http://" + Address + "/ManagerService/"; } }

    public ServerFixture() : this(DefaultDirectory) { }

    /// <summary>Writes the files and starts the server.</summary>
    public ServerFixture(string directoryXml)
    {
        Folder = Path.Combine(Path.GetTempPath(), "mellalio-server-" + Guid.NewGuid());
        Directory.CreateDirectory(Folder);
        DirectoryFile = Path.Combine(Folder, "directory.xml");
        File.WriteAllText(DirectoryFile, directoryXml);
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        Port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            WakePort = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MellaLio.Server.exe"), Path.Combine(Folder, "MellaLio.Server.exe"));
        File.WriteAllText(Path.Combine(Folder, "MellaLio.Server.exe.config"), "<configuration><appSettings>"
            + "<add key='Port' value='" + Port + "'/><add key='ConfigurationFile' value='PowerConfiguration.xml'/>"
            + "<add key='ClientsFile' value='Clients.xml'/><add key='PingInterval' value='15'/>"
            + "<add key='WakeAddress' value='127.0.0.1'/><add key='WakePort' value='" + WakePort + "'/>"
            + "</appSettings></configuration>");
        Start();
    }

    /// <summary>Starts the server and waits until the client service answers.</summary>
    public void Start()
    {
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "MellaLio.Server.exe") + "\"");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.WorkingDirectory = Folder;
        // The server's assemblies stay beside the test assembly.
        info.EnvironmentVariables["MONO_PATH"] = AppDomain.CurrentDomain.BaseDirectory;
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        info.EnvironmentVariables["MELLALIO_DIRECTORY"] = DirectoryFile;
        _process = Process.Start(info);
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
        for (int i = 0; ; i++)
        {
            try
            {
                using (new WebClient().OpenRead(ClientServiceUrl + "?wsdl"))
                    return;
            }
            catch (WebException)
            {
                if (_process.HasExited || i == 300)
                    throw new InvalidOperationException("MellaLio.Server did not start in " + Folder);
                Thread.Sleep(100);
            }
        }
    }

    public void Stop()
    {
        if (_process == null)
            return;
        if (!_process.HasExited)
            _process.Kill();
        _process.WaitForExit();
        _process = null;
    }

    /// <summary>A WCF channel on a service contract, e.g. Channel&lt;IManagerService&gt;(ManagerServiceUrl).</summary>
    public static T Channel<T>(string url)
    {
        return new ChannelFactory<T>(new BasicHttpBinding() { MaxReceivedMessageSize = int.MaxValue }, url).CreateChannel();
    }

    public void Dispose()
    {
        Stop();
        try { Directory.Delete(Folder, true); }
        catch (IOException) { }
    }
}
