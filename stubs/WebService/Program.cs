// Stand-in for the program's document web service (upload, download and delete of documents,
// kept as files under a folder it is given) and for the two SMS gateways: a run points
// http_proxy here, and each gateway request's number and message go to <root>/outbox.txt.
// Usage: WebService PORT ROOT
const string DocumentFolder = "eShikshaDocument"; // the folder clsFileUploadDownload downloads from
string root = Path.GetFullPath(args[1]);
Directory.CreateDirectory(root);

var builder = WebApplication.CreateSlimBuilder();
builder.WebHost.UseUrls($"http://127.0.0.1:{args[0]}");
builder.Logging.ClearProviders();
var app = builder.Build();

app.MapPost("/api/FileUploadDownload/UploadFileCustom", async (HttpRequest request, string MainFolder, string ClientCode) =>
{
    var file = (await request.ReadFormAsync()).Files["file"];
    if (file == null) return Results.BadRequest();
    string folder = Path.Combine(root, MainFolder, ClientCode);
    Directory.CreateDirectory(folder);
    using (var stream = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName))))
        await file.CopyToAsync(stream);
    return Results.Ok();
});

app.MapDelete("/api/FileUploadDownload/DeleteFile", (string ClientCode, string FileName) =>
{
    string path = Path.Combine(root, DocumentFolder, ClientCode, FileName);
    if (!File.Exists(path)) return Results.NotFound();
    File.Delete(path);
    return Results.Ok();
});

app.MapGet("/{**path}", (HttpRequest request, string path) =>
{
    if (path.EndsWith("smsapi.aspx") || path.EndsWith("pushsms.aspx"))
    {
        var query = request.Query;
        string number = query.ContainsKey("to") ? query["to"] : query["msisdn"];
        string message = query.ContainsKey("message") ? query["message"] : query["msg"];
        lock (root) File.AppendAllText(Path.Combine(root, "outbox.txt"), $"{number}\t{message}\n");
        return Results.Text("Message Sent");
    }
    string file = Path.Combine(root, path);
    return File.Exists(file) ? Results.File(file) : Results.NotFound();
});

app.Run();
