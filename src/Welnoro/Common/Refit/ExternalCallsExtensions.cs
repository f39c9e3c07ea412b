using Microsoft.Extensions.DependencyInjection;

namespace Welnoro.Common.Refit;

public static class ExternalCallsExtensions
{
    /// <summary>
    /// Starts the registration of a Refit client; <see cref="ExternalCallsBuilder.Build"/> adds it.
    /// </summary>
    public static ExternalCallsBuilder BuildExternalCalls(this IServiceCollection services)
    {
        return new ExternalCallsBuilder(services);
    }
}
