using System.Net;
using System.Net.Sockets;

namespace PribeBex.Base.Utils;

public static class Tcp
{
    /// <summary>
    /// Un puerto TCP libre en loopback: el sistema lo asigna y se libera enseguida.
    /// </summary>
    public static int GetRandomUnusedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return puerto;
    }
}
