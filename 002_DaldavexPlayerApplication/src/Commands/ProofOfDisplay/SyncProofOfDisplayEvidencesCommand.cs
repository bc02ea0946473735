/*
 * Parameterless Mediator request, with no result, for syncing proof-of-display evidences.
 */
using Mediator;

namespace Daldavex.Player.Application.Commands.ProofOfDisplay;

public class SyncProofOfDisplayEvidencesCommand : IRequest
{
	public SyncProofOfDisplayEvidencesCommand()
	{
	}
}
