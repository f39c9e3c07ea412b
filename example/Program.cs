// Plays the host's part: registers the user services as an ASP.NET Core app does, gives a request
// scope a user with the claims on the command line, then prints that user and its organisations.
// Arguments: the organisation-structure service's uri, then claims as type=value, where nameid,
// name and role stand for the ClaimTypes of those names.
using System.Security.Claims;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Welnoro.Common.Interfaces;
using Welnoro.Common.Users;

var claimTypes = new Dictionary<string, string>
{
    ["nameid"] = ClaimTypes.NameIdentifier,
    ["name"] = ClaimTypes.Name,
    ["role"] = ClaimTypes.Role
};
var claims = args.Skip(1)
    .Select(argument => argument.Split('=', 2))
    .Select(claim => new Claim(claimTypes.GetValueOrDefault(claim[0], claim[0]), claim[1]));

var builder = WebApplication.CreateBuilder();
builder.Services.AddHttpContextAccessor();
builder.Services.AddUserServices(args[0], []);
using var app = builder.Build();

using var scope = app.Services.CreateScope();
scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext =
    new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(claims, "example")) };
var userService = scope.ServiceProvider.GetRequiredService<ICurrentUserService>();

var user = userService.GetCurrentUser();
Console.WriteLine($"Id: {user.Id}");
Console.WriteLine($"Name: {user.Name}");
Console.WriteLine($"PersonId: {user.PersonId}");
Console.WriteLine($"AllowedOrganisations: {string.Join(", ", user.AllowedOrganisations)}");
Console.WriteLine($"Roles: {string.Join(", ", user.Roles)}");
Console.WriteLine($"OrganisationId: {user.OrganisationId}");
foreach (var organisationId in await userService.GetAllowedOrganisationIds())
{
    Console.WriteLine($"Allowed organisation: {organisationId}");
}
