/*
 * Social result for an invite, reporting whether the invite was cancelled.
 */
namespace Assets.Scripts.Core.Social {
    public interface ISocialInviteResult : ISocialResult {
        bool Cancelled { get; }
    }
}
