/*
 * Social result that carries the loaded friends as a list of ISocialProfile entries.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Core.Social {
    public interface ISocialFriendsResult : ISocialResult {
        List<ISocialProfile> Friends { get; }
    }
}
