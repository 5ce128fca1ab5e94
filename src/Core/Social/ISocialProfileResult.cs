/*
 * Social result that wraps a single loaded ISocialProfile.
 */
namespace Assets.Scripts.Core.Social {
    public interface ISocialProfileResult : ISocialResult {
        ISocialProfile Profile { get; }
    }
}
