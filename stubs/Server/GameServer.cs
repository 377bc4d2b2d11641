// Stand-in for the game's two web servers: the table server (tables.example) that DebugNetTableManager downloads
// from, and the analytics server (analytics.example) that GlobalModule reports to. The game reaches it through
// HTTP_PROXY=http://127.0.0.1:PORT; a request in proxy form keeps its own host, so it listens on every host.
// Usage: Server PORT TABLES_FOLDER
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class GameServer
{
    readonly HttpListener mListener = new HttpListener();
    readonly string mTablesFolder;

    // "page jsonvalue" of each report received, for the tests.
    public readonly List<string> mReports = new List<string>();

    public GameServer(int port, string tablesFolder)
    {
        mTablesFolder = tablesFolder;
        mListener.Prefixes.Add("http://+:" + port + "/");
        mListener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await mListener.GetContextAsync();
            Answer(context.Request, context.Response);
        }
    }

    void Answer(HttpListenerRequest request, HttpListenerResponse response)
    {
        string name = Path.GetFileName(request.Url.AbsolutePath);
        if (request.HttpMethod == "POST")
        {
            string report = name + " " + HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd())["jsonvalue"];
            Console.WriteLine(report);
            lock (mReports) { mReports.Add(report); }
        }
        else if (File.Exists(Path.Combine(mTablesFolder, name)))
        {
            // UTF-16 without a BOM, as DebugNetTableManager decodes it.
            response.OutputStream.Write(Encoding.Unicode.GetBytes(File.ReadAllText(Path.Combine(mTablesFolder, name))));
        }
        else
        {
            response.StatusCode = 404;
        }
        response.Close();
    }

    public static void Main(string[] args)
    {
        new GameServer(int.Parse(args[0]), args[1]);
        Console.WriteLine("Serving tables from " + args[1] + " on port " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }
}
