/*
 * Holds one user's id, name, person number, organisation codes, roles and organisation id.
 * Properties are set only at creation; the two collections stay null unless given.
 */
using Welnoro.Common.Interfaces;

namespace Welnoro.Common.Users;

internal class CurrentUser : ICurrentUser
{
    public Guid Id { get; init; } = Guid.Empty;
    public string Name { get; init; } = string.Empty;
    public int PersonId { get; init; }
    public IReadOnlyCollection<string> AllowedOrganisations { get; init; } = null!;
    public IReadOnlyCollection<string> Roles { get; init; } = null!;

    public Guid OrganisationId { get; init; }
}
