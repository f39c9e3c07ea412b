/*
 * Builds ICurrentUser instances from supplied values, or a default one through CreateDefault.
 */
namespace Welnoro.Common.Interfaces;

public interface ICurrentUserFactory
{
    ICurrentUser Create(Guid idUser, string name, int personId,
        List<string> allowedOrganisations, List<string> roles, Guid organisationId);

    ICurrentUser CreateDefault();
}
