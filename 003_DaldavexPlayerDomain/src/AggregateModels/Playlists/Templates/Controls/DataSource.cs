/*
 * Plain property bags: DataSource describes a template data feed with its URL, format, encoding,
 * period, method and body, and Header holds one key-value pair. Headers stays null unless it is
 * set.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists.Templates.Controls;

public class DataSource
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Url { get; set; }
    public string Format { get; set; }
    public string Encoding { get; set; }
    public int Period { get; set; }
    public string Type { get; set; }
    public string DataSourceId { get; set; }
    public string Method { get; set; }
    public string Body { get; set; }
    public List<Header> Headers { get; set; }
}

public class Header
{
    public string Key { get; set; }
    public string Value { get; set; }
}
