// Stand-in for the Google Apps Script web app that GoogleSheetManager.UploadUserRecord posts the user's records to.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class RecordSheet
{
    /// <summary>dotnet run --project stubs/RecordSheet -- &lt;port&gt; &lt;folder&gt;</summary>
    public static Task Main(string[] args) => Serve(int.Parse(args[0]), args[1]);

    /// <summary>Serves http://127.0.0.1:port/ until stopped: each upload's joined value.jsons is stored as folder/(value.id).json.</summary>
    public static async Task Serve(int port, string folder, CancellationToken stop = default)
    {
        Directory.CreateDirectory(folder);
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"RecordSheet: http://127.0.0.1:{port}/ -> {Path.GetFullPath(folder)}");
        using (stop.Register(listener.Stop))
            while (!stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch when (stop.IsCancellationRequested) { return; }
                context.Response.StatusCode = Store(context.Request, folder);
                context.Response.Close();
            }
    }

    private static int Store(HttpListenerRequest request, string folder)
    {
        try
        {
            string form = new StreamReader(request.InputStream).ReadToEnd();
            JsonNode message = JsonNode.Parse(HttpUtility.ParseQueryString(form)["json"]);
            string id = (string)message["value"]["id"];
            if ((string)message["msg"] != "Upload" || Path.GetFileName(id) != id)
                return 400;
            string[] pieces = message["value"]["jsons"].AsArray().Select(piece => (string)piece).ToArray();
            string path = Path.Combine(folder, id + ".json");
            File.WriteAllText(path, string.Concat(pieces));
            Console.WriteLine($"{id}: {pieces.Length} piece(s) -> {path}");
            return 200;
        }
        catch (Exception e) when (e is ArgumentException || e is NullReferenceException || e is InvalidOperationException || e is System.Text.Json.JsonException)
        {
            return 400;
        }
    }
}
