/*
 * Reads the signed-in user from the current HTTP request's claims and turns them into an
 * `ICurrentUser` through the factory. `GetAllowedOrganisationIds` builds on `GetCurrentUser`: it
 * first looks in a per-instance dictionary keyed by user id, and when that has no entry it posts
 * the user's organisation codes to the remote `ILKKOrganisationsController` client to get Guid
 * ids.
 */
using System.Security.Claims;
using System.Text.Json;
using Welnoro.Common.Interfaces;
using Welnoro.Common.Users.Refit;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Welnoro.Common.Users;

public class CurrentUserService : ICurrentUserService
{
    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly ICurrentUserFactory _userFactory;
    private readonly ILKKOrganisationsController _lkkOrganisationsController;
    private readonly IConfiguration _configuration;
    private readonly ILogger<CurrentUserService> _logger;

    /// <summary>
    /// Maps a user id to organisation Guids; it is checked before the remote call.
    /// </summary>
    private readonly Dictionary<Guid, IReadOnlyCollection<Guid>> _registeredUsers = new();

    public CurrentUserService(
        IHttpContextAccessor httpContextAccessor,
        ICurrentUserFactory userFactory,
        ILKKOrganisationsController lkkOrganisationsController,
        IConfiguration configuration,
        ILogger<CurrentUserService> logger
    )
    {
        _httpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
        _userFactory = userFactory ?? throw new ArgumentNullException(nameof(userFactory));
        // Unlike the first two dependencies, these three are stored without a null check.
        _lkkOrganisationsController = lkkOrganisationsController;
        _configuration = configuration;
        _logger = logger;
    }

    public ICurrentUser GetCurrentUser()
    {
        // With no request in progress, or no principal on it, the factory's shared default user is
        // returned.
        var user = _httpContextAccessor.HttpContext?.User;
        if (user == null)
        {
            return _userFactory.CreateDefault();
        }

        var NameIdentifier = user.FindFirstValue(ClaimTypes.NameIdentifier);
        // A missing or non-Guid name identifier gives `Guid.Empty` rather than an error.
        var idUser = (string.IsNullOrEmpty(NameIdentifier) || !Guid.TryParse(NameIdentifier, out var parsedId))
            ? Guid.Empty
            : parsedId;
        var identity = user.Identity as ClaimsIdentity;

        var AllowedOrganisations = new List<string>();
        var Roles = new List<string>();

        var allOrg = identity.FindFirst("allowedOrg")?.Value;
        if (!string.IsNullOrWhiteSpace(allOrg))
        {
            // A plain integer claim such as "42" is kept as one entry. Anything else is read as a
            // JSON integer array, so "[12,34]" becomes "12" and "34".
            if (int.TryParse(allOrg, out var _))
            {
                AllowedOrganisations.Add(allOrg);
            }
            else
            {
                try
                {
                    // If this throws, including when the JSON is "null", the error is logged and
                    // the list stays empty.
                    AllowedOrganisations.AddRange(JsonSerializer.Deserialize<List<int>>(allOrg).Select(c => c.ToString()));
                }
                catch (Exception ex)
                {
                    _logger.LogError($"Can't deserialize token organozation Ids data: {ex.Message}. Got {allOrg}, expected {typeof(List<int>).Name}");
                }
            }
        }

        // This replaces the empty list created above with one entry per role claim, in claim
        // order.
        Roles = identity.FindAll(ClaimTypes.Role).Select(c => c.Value).ToList();
        // A missing or non-integer personId claim yields 0 instead of failing, like the NameIdentifier.
        int.TryParse(identity.FindFirst("personId")?.Value, out var personId);
        // A fixed literal, so every user gets the same organisation id whatever their claims say.
        var orgId = Guid.Parse("0ba6ce79-5903-40ec-baaf-533c0b89902a");

        return _userFactory.Create(idUser, user.Identity.Name, personId, AllowedOrganisations, Roles, orgId);
    }

    public async Task<IReadOnlyCollection<Guid>> GetAllowedOrganisationIds(CancellationToken cancellationToken = default)
    {
        var currentUser = GetCurrentUser();

        _registeredUsers.TryGetValue(currentUser.Id, out var organisationIds);
        if (organisationIds == null)
        {
            // The user's organisation codes from the token are sent as the request body, and the
            // service's reply is returned.
            organisationIds = await _lkkOrganisationsController.GetIdsByLKKIds(currentUser.AllowedOrganisations);
        }

        return organisationIds;
    }
}
