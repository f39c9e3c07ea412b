/*
 * Builds `ICurrentUser` values, either from explicit fields or as one shared empty default.
 */
using Welnoro.Common.Interfaces;

namespace Welnoro.Common.Users;

public class CurrentUserFactory : ICurrentUserFactory
{
    /// <summary>
    /// Created once per factory instance, so every `CreateDefault` call on that instance returns
    /// this same object, with empty id and name and null collections.
    /// </summary>
    private readonly ICurrentUser DefaultUser = new CurrentUser();

    public ICurrentUser Create(Guid idUser, string name, int personId,
        List<string> allowedOrganisations, List<string> roles, Guid organisationId)
    {
        // The lists are stored as passed rather than copied, so later changes to them show through
        // the read-only collections.
        return new CurrentUser
        {
            Id = idUser,
            Name = name,
            AllowedOrganisations = allowedOrganisations,
            Roles = roles,
            OrganisationId = organisationId,
            PersonId = personId
        };
    }

    public ICurrentUser CreateDefault()
    {
        return DefaultUser;
    }
}
