/*
 * Refit contract that POSTs organisation code strings as a serialized body and returns Guids.
 */
using Refit;

namespace Welnoro.Common.Users.Refit;

public interface ILKKOrganisationsController
{
    [Post("/1/OrgstructCheckedObject/GetIdsByLKKIds")]
    Task<IReadOnlyCollection<Guid>> GetIdsByLKKIds([Body(BodySerializationMethod.Serialized)] IReadOnlyCollection<string> lkkIds);
}
