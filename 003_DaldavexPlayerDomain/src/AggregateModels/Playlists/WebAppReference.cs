/*
 * Points to one version of a web app by GUID and version id, with its hash and length. Only the
 * constructor sets these values; the protected empty constructor leaves them at their defaults.
 */
namespace Daldavex.Player.Domain.AggregateModels.Playlists;

public class WebAppReference
{
    protected WebAppReference ()
    {
    }
    
    public WebAppReference (Guid webAppId, string versionId, string hash, int length)
    {
        WebAppId = webAppId;
        VersionId = versionId;
        Hash = hash;
        Length = length;
    }
    
    public Guid WebAppId { get; private set; }
    public string VersionId { get; private set; }
    public string Hash { get; private set; }
    public int Length { get; private set; }
}
