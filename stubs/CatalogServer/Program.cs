// Stand-in for the publisher's app-catalog server, reached as an HTTP proxy on a loopback port:
// a path ending in getCategory/ with ?id=N answers data/N.json, any other path the picture of
// that name in data/img/, and 404 when there is no such file.
// Start: dotnet run --project stubs/CatalogServer -- PORT
using System.Net;
using System.Net.Sockets;
using System.Text;

var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
CatalogServer.Start(port);
Console.WriteLine("Catalog server on 127.0.0.1:" + port);
Thread.Sleep(Timeout.Infinite);

public static class CatalogServer
{
    public static TcpListener Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        });
        return listener;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream);
            var uri = new Uri(new Uri("http://localhost"), reader.ReadLine().Split(' ')[1]);
            while (reader.ReadLine() is { Length: > 0 }) { }
            var data = Path.Combine(AppContext.BaseDirectory, "data");
            var file = uri.AbsolutePath.EndsWith("/getCategory/")
                ? Path.Combine(data, Path.GetFileName(uri.Query.Replace("?id=", "")) + ".json")
                : Path.Combine(data, "img", Path.GetFileName(uri.AbsolutePath));
            var found = File.Exists(file);
            var body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
            stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }
}
