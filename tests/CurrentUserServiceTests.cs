using System.Net;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Welnoro.Common.Interfaces;
using Welnoro.Common.Users;
using Welnoro.Common.Users.Refit;
using Xunit;

namespace Welnoro.Common.Users.Tests;

public class CurrentUserServiceTests
{
    private const string Uri = "http://lkk.test/orgstruct";
    private static readonly Guid First = Guid.Parse("6f9619ff-8b86-d011-b42d-00cf4fc964ff");
    private static readonly Guid Second = Guid.Parse("0ba6ce79-5903-40ec-baaf-533c0b89902a");

    /// <summary>
    /// One handler serves every client and keeps only the last request and body.
    /// </summary>
    private readonly ReplyHandler _handler = new($"[\"{First}\",\"{Second}\"]");

    [Fact]
    public void AddUserServices_RegistersScopedUserServicesAndTheClient()
    {
        using var provider = Build(services => services.AddUserServices(Uri, []));
        using var scope = provider.CreateScope();

        Assert.IsType<CurrentUserService>(scope.ServiceProvider.GetRequiredService<ICurrentUserService>());
        // A second scope gives a new instance, which shows the service is scoped.
        Assert.NotSame(scope.ServiceProvider.GetRequiredService<ICurrentUserService>(), provider.CreateScope().ServiceProvider.GetRequiredService<ICurrentUserService>());
        Assert.NotNull(scope.ServiceProvider.GetRequiredService<ILKKOrganisationsController>());
    }

    [Fact]
    public void GetCurrentUser_BuildsTheUserFromTheClaims()
    {
        var user = Service(Claims(("allowedOrg", "[12,40]"), (ClaimTypes.Role, "admin"), (ClaimTypes.Role, "auditor"))).GetCurrentUser();

        Assert.Equal(First, user.Id);
        Assert.Equal("alice", user.Name);
        Assert.Equal(7, user.PersonId);
        Assert.Equal(["12", "40"], user.AllowedOrganisations);
        Assert.Equal(["admin", "auditor"], user.Roles);
    }

    [Theory]
    [InlineData("12", new[] { "12" })]
    [InlineData("[12,", new string[0])]
    public void GetCurrentUser_KeepsASingleNumberAndDropsAMalformedArray(string allowedOrg, string[] expected)
    {
        Assert.Equal(expected, Service(Claims(("allowedOrg", allowedOrg))).GetCurrentUser().AllowedOrganisations);
    }

    [Fact]
    public void GetCurrentUser_GivesAnEmptyIdForANonGuidNameIdentifier()
    {
        // The valid identifier is removed so that only the unparsable one remains.
        var claims = Claims().Where(c => c.Type != ClaimTypes.NameIdentifier).Append(new Claim(ClaimTypes.NameIdentifier, "not-a-guid"));

        Assert.Equal(Guid.Empty, Service(claims).GetCurrentUser().Id);
    }

    [Fact]
    public void GetCurrentUser_GivesTheDefaultUserWithoutARequest()
    {
        using var provider = Build(services => services.AddUserServices(Uri, []));
        using var scope = provider.CreateScope();

        // Assert.Same needs CreateDefault to hand back one shared instance, since no HttpContext
        // exists here.
        Assert.Same(scope.ServiceProvider.GetRequiredService<ICurrentUserFactory>().CreateDefault(),
            scope.ServiceProvider.GetRequiredService<ICurrentUserService>().GetCurrentUser());
    }

    [Fact]
    public void GetCurrentUser_GivesAnAnonymousRequestEmptyValues()
    {
        // With no claims at all, each value falls back to empty or zero.
        var user = Service([]).GetCurrentUser();

        Assert.Equal(Guid.Empty, user.Id);
        Assert.Equal(0, user.PersonId);
        Assert.Empty(user.AllowedOrganisations);
    }

    [Fact]
    public async Task GetAllowedOrganisationIds_PostsTheUsersIdsAndReturnsTheGuids()
    {
        var ids = await Service(Claims(("allowedOrg", "[12,40]"))).GetAllowedOrganisationIds();

        Assert.Equal([First, Second], ids);
        Assert.Equal(HttpMethod.Post, _handler.Request!.Method);
        Assert.Equal($"{Uri}/1/OrgstructCheckedObject/GetIdsByLKKIds", _handler.Request.RequestUri!.ToString());
        // The ids go out as JSON strings, not numbers.
        Assert.Equal("[\"12\",\"40\"]", _handler.Body);
    }

    [Fact]
    public async Task AddUserOrganisationsServices_ReadsTheReplyWithTheCallersConverters()
    {
        // The reply uses the "N" format, so this test passes only if the caller's converter is
        // applied.
        _handler.Reply = $"[\"{First:N}\"]";
        using var provider = Build(services => services.AddUserOrganisationsServices(Uri, [new GuidNConverter()]));

        var ids = await provider.GetRequiredService<ILKKOrganisationsController>().GetIdsByLKKIds(["12"]);

        Assert.Equal([First], ids);
        Assert.Equal($"{Uri}/1/OrgstructCheckedObject/GetIdsByLKKIds", _handler.Request!.RequestUri!.ToString());
    }

    /// <summary>
    /// The three base claims come first; callers append organisation and role claims.
    /// </summary>
    private static List<Claim> Claims(params (string Type, string Value)[] extra)
    {
        return [
            new Claim(ClaimTypes.NameIdentifier, First.ToString()),
            new Claim(ClaimTypes.Name, "alice"),
            new Claim("personId", "7"),
            .. extra.Select(c => new Claim(c.Type, c.Value))
        ];
    }

    private ICurrentUserService Service(IEnumerable<Claim> claims)
    {
        var provider = Build(services => services.AddUserServices(Uri, []));
        // The service reads the claims from this context through the accessor.
        provider.GetRequiredService<IHttpContextAccessor>().HttpContext =
            new DefaultHttpContext { User = new ClaimsPrincipal(new ClaimsIdentity(claims, "test")) };
        return provider.CreateScope().ServiceProvider.GetRequiredService<ICurrentUserService>();
    }

    private ServiceProvider Build(Action<IServiceCollection> register)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddHttpContextAccessor();
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
        register(services);
        // This applies to every named client, so requests from the Refit client end at _handler
        // instead of the network.
        services.ConfigureAll<HttpClientFactoryOptions>(options =>
            options.HttpMessageHandlerBuilderActions.Add(builder => builder.PrimaryHandler = _handler));
        return services.BuildServiceProvider();
    }

    private sealed class ReplyHandler(string reply) : HttpMessageHandler
    {
        public string Reply = reply;
        public HttpRequestMessage? Request;
        public string? Body;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            // The content is read here so tests can compare the exact serialized payload.
            Body = await request.Content!.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(Reply, Encoding.UTF8, "application/json") };
        }
    }

    private sealed class GuidNConverter : JsonConverter<Guid>
    {
        public override Guid Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            Guid.ParseExact(reader.GetString()!, "N");

        public override void Write(Utf8JsonWriter writer, Guid value, JsonSerializerOptions options) =>
            throw new NotSupportedException();
    }
}
