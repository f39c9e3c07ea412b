/*
 * Registers the `ILKKOrganisationsController` HTTP client against a base address supplied at
 * startup.
 */
using System.Text.Json.Serialization;
using Welnoro.Common.Refit;
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace Welnoro.Common.Users.Refit;

public static class UserServiceConnectionExtensions
{
    public static IServiceCollection AddUserOrganisationsServices(this IServiceCollection services, string uri, IReadOnlyCollection<JsonConverter> jsonConverters)
    {
        // The address is stored in `PathHolder` options so the builder below can read it through
        // the selector.
        services.Configure<PathHolder>(holder => { holder.Uri = uri; });

        // Passes the JSON converters and the `PathHolder` address selector to the builder for this
        // interface.
        services.BuildExternalCalls()
            .With(jsonConverters)
            .Using<PathHolder>(holder => holder.Uri)
            .To<ILKKOrganisationsController>()
            .Build();

        return services;
    }

    internal class PathHolder
    {
        public string Uri { get; set; } = string.Empty;
    }
}
