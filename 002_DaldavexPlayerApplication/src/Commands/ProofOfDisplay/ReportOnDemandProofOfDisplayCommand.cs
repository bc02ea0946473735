/*
 * Carries the playlist id, the playlist version and the captures for one on-demand
 * proof-of-display report, as a Mediator request with no result. All three values are set in the
 * constructor and are read-only.
 */
using Daldavex.Player.Application.DTOs.ProofOfDisplay;
using Mediator;

namespace Daldavex.Player.Application.Commands.ProofOfDisplay;

public class ReportOnDemandProofOfDisplayCommand : IRequest
{
	public ReportOnDemandProofOfDisplayCommand(string playlistId, string playlistVersion, IReadOnlyCollection<PendingCapture> captures)
	{
		PlaylistId = playlistId;
		PlaylistVersion = playlistVersion;
		Captures = captures;
	}

	public string PlaylistId { get; }

	public string PlaylistVersion { get; }

	public IReadOnlyCollection<PendingCapture> Captures { get; }
}
