// Stand-in for the till host's REST API, for use on this machine only. It serves the two GET calls
// the app makes, the current stock shift's products and the tables, from the JSON data file given
// as the last argument; the file is read on every request, so edits show at once.
//   dotnet run --project stubs/HostApi -- --urls http://127.0.0.1:5000 stubs/HostApi/sample-data.json
using System.Text.Json.Nodes;

var dataFile = args[^1];
var app = WebApplication.Create(args[..^1]);

IResult Serve(string name) => Results.Content(JsonNode.Parse(File.ReadAllText(dataFile))[name].ToJsonString(), "application/json");

app.MapGet("/api/v1/ShiftProducts/ProductsFromCurrentStockshift", () => Serve("products"));
app.MapGet("/api/v1/DomainData/Tables", () => Serve("tables"));
app.Run();
