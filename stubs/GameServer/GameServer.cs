// Stand-in for the game's web server at http://almetix.example (share.cgi: chat, positions and commands of the
// rooms; kuji.cgi: the number-guess lottery). It keeps everything in memory and listens on 127.0.0.1 only. The game
// reaches it as its HTTP proxy: start it, then set http_proxy=http://127.0.0.1:<port> for the game. Requests come as a
// proxy receives them (absolute URI in the request line); any other host than the game's is refused.
//   dotnet run --project stubs/GameServer -- [port]      (default 8080; 0 takes a free port)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    public const string Host = "almetix.example";

    readonly TcpListener listener;
    readonly object gate = new object();
    readonly List<TcpClient> open = new List<TcpClient>();                                                    // connections kept alive
    readonly Dictionary<string, List<string>> chat = new Dictionary<string, List<string>>();                   // room -> lines
    readonly Dictionary<string, Dictionary<string, string>> positions = new Dictionary<string, Dictionary<string, string>>(); // room -> "name:key" -> record
    readonly List<string[]> commands = new List<string[]>();                                                  // sender, target, text
    readonly Random random = new Random();
    int answer, lastGuess, misses;                                                                            // the lottery

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public GameServer(int port)
    {
        answer = random.Next(1, 101);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public static void Main(string[] args)
    {
        using (var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080))
        {
            Console.WriteLine("Game server stand-in for http://" + Host + " on 127.0.0.1:" + server.Port);
            Console.WriteLine("Point the game at it: export http_proxy=http://127.0.0.1:" + server.Port);
            Console.WriteLine("Stop it with Ctrl+C.");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    // Stops listening and closes the connections clients keep open.
    public void Dispose()
    {
        listener.Stop();
        lock (gate) foreach (var client in open) client.Close();
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }   // stopped
            lock (gate) open.Add(client);
            _ = Task.Run(() => Serve(client));
        }
    }

    // Answers the requests of one connection, kept open as HTTP/1.1 does.
    void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        using (var reader = new StreamReader(stream, Encoding.ASCII))
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    string host = null, header;
                    while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                        if (header.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = header.Substring(5).Trim();
                    string[] parts = line.Split(' ');
                    int status = 200;
                    string body;
                    Uri uri;
                    if (parts.Length != 3 || parts[0] != "GET") { status = 405; body = "only GET"; }
                    else if (!Uri.TryCreate(parts[1], UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + host + parts[1], UriKind.Absolute, out uri)) { status = 400; body = "bad request"; }
                    else if (uri.Host != Host) { status = 502; body = "this stand-in answers for " + Host + " only"; }
                    else body = Answer(uri.AbsolutePath, Query(uri.Query), out status);
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : "Error") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + data.Length + "\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    stream.Write(data);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }   // the connection closed
        }
        lock (gate) open.Remove(client);
    }

    static Dictionary<string, string> Query(string query)
    {
        var q = new Dictionary<string, string>();
        foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0) q[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return q;
    }

    string Answer(string path, Dictionary<string, string> q, out int status)
    {
        string act, no, val;
        q.TryGetValue("act", out act);
        if (!q.TryGetValue("no", out no)) no = "0";
        q.TryGetValue("val", out val);
        status = 200;
        lock (gate)
        {
            if (path == "/share.cgi")
            {
                if (act == "add" && val != null)
                {
                    // val: name<>key:text
                    string[] v = val.Split("<>");
                    string text = v.Length > 1 ? v[1].Substring(v[1].IndexOf(':') + 1) : "";
                    Room(chat, no).Add(v[0] + ": " + text);
                    return "ok";
                }
                if (act == "chat") return string.Join("\n", Room(chat, no));
                if (act == "pos" && val != null)
                {
                    // val: name:key<>x,y,z,rotY,sex,hairNo,cosNo,megane,isItemHave,speed
                    string[] v = val.Split("<>");
                    if (v.Length < 2) { status = 400; return "pos needs name:key<>record"; }
                    Room(positions, no)[v[0]] = v[1];
                    return "ok";
                }
                // The room's positions, then the commands waiting (set carries no room): sender:key#target<>text.
                if (act == "pos") return string.Join("#", Room(positions, no).Select(p => p.Key + "#" + p.Value).Concat(commands.Select(c => c[0] + "#" + c[1] + "<>" + c[2])));
                if (act == "set" && val != null)
                {
                    // val: sender:key<>target<>text
                    string[] v = val.Split("<>");
                    if (v.Length < 3) { status = 400; return "set needs sender<>target<>text"; }
                    commands.Add(v);
                    return "ok";
                }
                if (act == "unset" && val != null)
                {
                    commands.RemoveAll(c => c[1] + "<>" + c[2] == val);   // val: target<>text as the list gave it
                    return "ok";
                }
            }
            else if (path == "/kuji.cgi")
            {
                // kuji3: the last number guessed and the misses since the last win (each adds 100 to the prize).
                if (act == "kuji3") return "kuji=" + lastGuess + "\nprize=" + misses;
                int guess;
                if (act == "kuji" && int.TryParse(val, out guess))
                {
                    lastGuess = guess;
                    if (guess < answer) { misses++; return "upper"; }
                    if (guess > answer) { misses++; return "lower"; }
                    answer = random.Next(1, 101);
                    misses = lastGuess = 0;
                    return "good";
                }
            }
        }
        status = 404;
        return "unknown request";
    }

    static T Room<T>(Dictionary<string, T> rooms, string no) where T : new()
    {
        T room;
        if (!rooms.TryGetValue(no, out room)) rooms[no] = room = new T();
        return room;
    }
}
