/*
 * Describes a data source with both an integer Id and a string DataSourceId, a URL with method,
 * body and optional headers, and a format, encoding, type and integer period.
 */
using Newtonsoft.Json;

namespace Daldavex.Player.Application.DTOs.Api.Templates.Controls;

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
    /// <summary>
    /// Headers is nullable and has no default, so a payload without it leaves the list null.
    /// </summary>
    public List<Header>? Headers { get; set; }
}
