// A stand-in for the LKK organisation-structure service, which can't be had here. It answers
// POST /1/OrgstructCheckedObject/GetIdsByLKKIds with the Guid of each LKK id asked that
// organisations.json knows, in the order asked. It listens where --urls says.
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;

var organisations = JsonSerializer.Deserialize<Dictionary<string, Guid>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "organisations.json")))!;

var app = WebApplication.CreateBuilder(args).Build();
app.MapPost("/1/OrgstructCheckedObject/GetIdsByLKKIds", ([FromBody] string[] lkkIds) =>
    lkkIds.Where(organisations.ContainsKey).Select(id => organisations[id]));
app.Run();
