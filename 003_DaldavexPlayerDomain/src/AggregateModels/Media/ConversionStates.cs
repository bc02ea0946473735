/*
 * Fixed set of media conversion states with ids 0 to 4, plus a lookup by id.
 */
using Daldavex.Player.Domain.SeedWork;

namespace Daldavex.Player.Domain.AggregateModels.Media;

public sealed class ConversionStates : Enumeration<short>
{
    private ConversionStates(short id, string name) : base(id, name)
    {
    }

    /// <summary>
    /// Expression-bodied, so each read builds a new instance; AllConversionStates holds the
    /// instances built when the type was initialised.
    /// </summary>
    public static ConversionStates NoProcessRequired => new(0, nameof(NoProcessRequired));
    public static ConversionStates Pending => new(1, nameof(Pending));
    public static ConversionStates InProcess => new(2, nameof(InProcess));
    public static ConversionStates Ready => new(3, nameof(Ready));
    public static ConversionStates Error => new(4, nameof(Error));

    public static List<ConversionStates> AllConversionStates { get; } =
        new()
        {
            NoProcessRequired,
            Pending,
            InProcess,
            Ready,
            Error
        };

    public static ConversionStates From(int id)
    {
        // Returns null for an id outside 0 to 4.
        return AllConversionStates.FirstOrDefault(conversionState => conversionState.Id == id);
    }
}
