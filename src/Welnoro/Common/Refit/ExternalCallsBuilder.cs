/*
 * Collects JSON converters, an options-based base address and a Refit client type through chained
 * calls, then registers that client with Build. With, Using and To each return the same builder;
 * Build invokes the delegates stored by Using and To, so both must have been called before it.
 */
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Refit;

namespace Welnoro.Common.Refit;

public class ExternalCallsBuilder
{
    private readonly IServiceCollection _services;
    private readonly List<JsonConverter> _jsonConverters = new();
    private Func<IServiceProvider, string>? _baseAddress;
    private Func<IServiceCollection, RefitSettings, IHttpClientBuilder>? _addClient;

    public ExternalCallsBuilder(IServiceCollection services)
    {
        _services = services;
    }

    public ExternalCallsBuilder With(IEnumerable<JsonConverter> jsonConverters)
    {
        _jsonConverters.AddRange(jsonConverters);
        return this;
    }

    /// <summary>
    /// The base address is read from the options each time an HttpClient is made.
    /// </summary>
    public ExternalCallsBuilder Using<TOptions>(Func<TOptions, string> baseAddress) where TOptions : class
    {
        // The options are resolved through the provider handed in later, not when Using is called.
        _baseAddress = provider => baseAddress(provider.GetRequiredService<IOptions<TOptions>>().Value);
        return this;
    }

    public ExternalCallsBuilder To<TClient>() where TClient : class
    {
        // Calling To again replaces the earlier client type.
        _addClient = (services, settings) => services.AddRefitClient<TClient>(settings);
        return this;
    }

    public IHttpClientBuilder Build()
    {
        // Converters are appended to Refit's defaults in the order With received them.
        var options = SystemTextJsonContentSerializer.GetDefaultJsonSerializerOptions();
        foreach (var converter in _jsonConverters)
        {
            options.Converters.Add(converter);
        }

        var settings = new RefitSettings(new SystemTextJsonContentSerializer(options));
        var baseAddress = _baseAddress!;
        // The delegate captured here receives the provider that configures each client.
        return _addClient!(_services, settings)
            .ConfigureHttpClient((provider, client) => client.BaseAddress = new Uri(baseAddress(provider)));
    }
}
