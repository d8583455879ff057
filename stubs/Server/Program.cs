// Replaces the app's REST backend (for local runs and tests): starts it on 127.0.0.1:SERVER_PORT (default 5080).
var port = int.TryParse(Environment.GetEnvironmentVariable("SERVER_PORT"), out var p) ? p : 5080;
var app = Cytanix.Server.ServerApp.Create($"http://127.0.0.1:{port}");
Console.WriteLine($"Server listening on http://127.0.0.1:{port}/api/");
app.Run();
