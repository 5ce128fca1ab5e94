/*
 * Result passed to the ShareScore callback, reporting whether the share was cancelled.
 */
namespace Assets.Scripts.Core.Social {
    public interface ISocialScoreResult : ISocialResult {
        bool Cancelled { get; }
    }
}
