/*
 * Sort direction with two values, Ascending and Descending.
 */
namespace Daldavex.Player.Domain.SeedWork;

public enum OrderByType
{
    Ascending,
    Descending
}
