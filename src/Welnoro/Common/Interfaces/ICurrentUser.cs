/*
 * Exposes read-only identity, name, person id, role and organisation values for one user.
 */
namespace Welnoro.Common.Interfaces;

public interface ICurrentUser
{
    Guid Id { get; }
    string Name { get; }
    int PersonId { get; }
    IReadOnlyCollection<string> AllowedOrganisations { get; }
    IReadOnlyCollection<string> Roles { get; }
    Guid OrganisationId { get; }
}
