/*
 * Pairs a field name to sort by with its OrderByType.
 */
namespace Daldavex.Player.Domain.SeedWork;

public class OrderBy {
    public string SortField { get; set; }
    public OrderByType Type { get; set; }
}
