namespace Welnoro.Common.UsersRefitInternalGenerated;

/// <summary>
/// The marker that the Refit generator which wrote Refit.RestService.g.cs emitted beside it.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
internal sealed class PreserveAttribute : Attribute
{
}
