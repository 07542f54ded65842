/*
 * Tests MyWebContent.web.GET against a one-shot local HttpListener, then against a port with
 * nothing listening.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class MyWebContentTests
{
    /// <summary>
    /// Binding to port 0 makes the OS pick an unused port, which is read back and released for the
    /// test to reuse.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void GetReturnsTheWholeTextAndEmptyWhenNothingListens()
    {
        string url = $"http://127.0.0.1:{FreePort()}/";
        using var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        Task serving = Task.Run(() =>
        {
            var context = server.GetContext();
            // The en dash and é check that GET decodes the body as UTF-8.
            byte[] body = Encoding.UTF8.GetBytes("version 2.1 – café");
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });

        Assert.Equal("version 2.1 – café", MyWebContent.web.GET(url));
        // Waiting surfaces any exception thrown on the serving thread.
        serving.Wait();

        // With no listener, GET is expected to return an empty string rather than throw.
        Assert.Equal(string.Empty, MyWebContent.web.GET($"http://127.0.0.1:{FreePort()}/"));
    }
}
