/*
 * Supplies the current user and, asynchronously, its allowed organisation Guids.
 */
namespace Welnoro.Common.Interfaces;

public interface ICurrentUserService
{
    ICurrentUser GetCurrentUser();

    Task<IReadOnlyCollection<Guid>> GetAllowedOrganisationIds(CancellationToken cancellationToken = default);
}
