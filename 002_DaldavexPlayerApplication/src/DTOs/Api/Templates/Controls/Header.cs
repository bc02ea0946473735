namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

/// <summary>
/// A single key and value pair, used as one entry of a data source's Headers list.
/// </summary>
public class Header
{
    public string Key { get; set; }
    public string Value { get; set; }
}
