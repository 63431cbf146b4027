// Stand-in for the pharmacy web API, for trying Recekon here: sign-in (Settings.UriLogin) and SIPS
// upload (Settings.UriUploadSips), as the program calls them. Not the real service.
// Accounts come from accounts.json beside it, read on each request; uploads are stored in the
// folder named by the UploadFolder setting (--UploadFolder DIR), "uploads" by default.
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
string accountsFile = Path.Combine(AppContext.BaseDirectory, "accounts.json");
string uploadFolder = app.Configuration["UploadFolder"] ?? "uploads";
var tokens = new ConcurrentDictionary<string, string>();   // api_token -> phone number
var failures = new ConcurrentDictionary<string, int>();    // client address -> failed sign-ins in a row

Account? FindAccount(string? phoneNumber) =>
    JsonSerializer.Deserialize<Account[]>(File.ReadAllText(accountsFile))!.FirstOrDefault(a => a.phone_number == phoneNumber);

app.MapPost("/api/login", async (HttpContext context) =>
{
    string address = context.Connection.RemoteIpAddress?.ToString() ?? "";
    var body = await context.Request.ReadFromJsonAsync<JsonElement>();
    string? phoneNumber = body.TryGetProperty("phone_number", out var p) ? p.GetString() : null;
    string? password = body.TryGetProperty("password", out var w) ? w.GetString() : null;
    var account = FindAccount(phoneNumber);
    if (account == null || account.password != password)
    {
        int failed = failures.AddOrUpdate(address, 1, (_, n) => n + 1);
        return failed > 5
            ? Results.Json(new { code = "ip_locked" }, statusCode: 429)
            : Results.Json(new { code = "login_fail" }, statusCode: 401);
    }
    failures.TryRemove(address, out _);
    if (account.terminated)
    {
        return Results.Json(new { code = "account_terminated" }, statusCode: 403);
    }
    string token = Guid.NewGuid().ToString("N");
    tokens[token] = account.phone_number;
    return Results.Json(new
    {
        id = account.pharmacy_id,
        api_token = token,
        pharmacy = new { name = account.pharmacy_name, phone_number = account.pharmacy_phone_number }
    });
});

app.MapPost("/api/sips", async (HttpContext context) =>
{
    string header = context.Request.Headers.Authorization.ToString();
    string token = header.StartsWith("Bearer ") ? header.Substring("Bearer ".Length) : "";
    var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
    var account = tokens.TryGetValue(token, out var phoneNumber) ? FindAccount(phoneNumber) : null;
    if (account == null || form == null || form["password"] != account.password)
    {
        return Results.Json(new { code = "unauthorized" }, statusCode: 401);
    }
    if (account.terminated)
    {
        return Results.Json(new { code = "account_terminated" }, statusCode: 403);
    }
    var file = form.Files["file"];
    if (file == null || file.Length == 0)
    {
        return Results.Json(new { code = "invalid_file" }, statusCode: 422);
    }
    Directory.CreateDirectory(uploadFolder);
    using (var stored = File.Create(Path.Combine(uploadFolder, Path.GetFileName(file.FileName))))
    {
        await file.CopyToAsync(stored);
    }
    return Results.Json(new { code = "uploaded" }, statusCode: 201);
});

app.Run();

record Account(string phone_number, string password, int pharmacy_id, string pharmacy_name, string pharmacy_phone_number, bool terminated);
