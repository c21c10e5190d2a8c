// Stand-in for the studio's more-app promotion server: a small HTTP server on 127.0.0.1 with a
// catalogue of two apps. A form POST to more_app/v2 answers the first app whose game_id is not among
// the posted game_ids, or {} when none is left; a GET under logos/ answers a blank placeholder PNG.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class MoreAppServer
{
    record App(string game_id, string name, string store_url, string logo, double rate, int rate_number);

    static readonly App[] catalogue =
    {
        new App("201", "Pipe Flow", "http://www.studio.example/games/pipe-flow", "logos/201.png", 4.6, 1520),
        new App("202", "Color Stack", "http://www.studio.example/games/color-stack", "logos/202.png", 3.2, 87)
    };

    static readonly byte[] blankLogo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

    /// <summary>
    /// Starts the server on a free loopback port and returns its address, ending in "/".
    /// </summary>
    public static string Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();

        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                Answer(listener.GetContext());
            }
        }) { IsBackground = true }.Start();
        return address;
    }

    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        byte[] body = blankLogo;
        if (path == "/more_app/v2" && context.Request.HttpMethod == "POST")
        {
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            var installed = (form["game_ids"] ?? "").Split(',');
            var app = catalogue.FirstOrDefault(candidate => !installed.Contains(candidate.game_id));
            body = app == null ? "{}"u8.ToArray() : JsonSerializer.SerializeToUtf8Bytes(app);
        }
        else if (!path.StartsWith("/logos/"))
        {
            context.Response.StatusCode = 404;
            body = Array.Empty<byte>();
        }
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }
}
