using Daldavex.Player.Application.DTOs.AudioPlaylists;

using Riok.Mapperly.Abstractions;

namespace Daldavex.Player.Infrastructure.Mapping;

/// <summary>
/// Mapper estrutural gerado pelo Mapperly para playlists de áudio.
/// Faz o mapeamento direto de domínio para DTO sem preencher URLs de mídia.
/// </summary>
[Mapper]
internal partial class AudioPlaylistStructureMapper : IAudioPlaylistStructureMapper
{
    /// <summary>
    /// Mapeia a raiz do agregado.
    /// </summary>
    /// <param name="source">Aggregate root.</param>
    /// <returns>DTO de playlist.</returns>
    public partial AudioPlaylist Map(Domain.AggregateModels.AudioPlaylists.AudioPlaylist source);

    /// <summary>
    /// MediaUrl is left empty here and is filled later by the URL resolution service. Without this
    /// value the generator would try to map it from the domain item.
    /// </summary>
    [MapValue(nameof(AudioItem.MediaUrl), "")]
    [MapProperty(nameof(AudioItem.Description), nameof(AudioItem.Description))]
    private partial AudioItem MapItem(Domain.AggregateModels.AudioPlaylists.AudioItem source);

    /// <summary>
    /// Mapperly picks this up to convert nullable strings to required ones, turning null into an
    /// empty string.
    /// </summary>
    private static string ToRequiredString(string? value)
    {
        return value ?? string.Empty;
    }
}
