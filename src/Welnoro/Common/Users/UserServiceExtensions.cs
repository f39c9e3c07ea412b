/*
 * Single entry point that wires the current-user services and their remote organisation client
 * into dependency injection.
 */
using System.Text.Json.Serialization;
using Welnoro.Common.Interfaces;
using Welnoro.Common.Users.Refit;
using Microsoft.Extensions.DependencyInjection;

namespace Welnoro.Common.Users;

public static class UserServiceExtensions
{
    public static IServiceCollection AddUserServices(
        this IServiceCollection services,
        string uri,
        IReadOnlyCollection<JsonConverter> jsonConverters
    )
    {
        // Both are scoped, so within one scope the service and the factory's default user are
        // shared.
        services.AddScoped<ICurrentUserFactory, CurrentUserFactory>();
        services.AddScoped<ICurrentUserService, CurrentUserService>();
        // `CurrentUserService` needs this client, so this call must stay in the same setup.
        services.AddUserOrganisationsServices(uri, jsonConverters);
        return services;
    }
}
