/*
 * Shared base of the social result interfaces, exposing only an Error string.
 */
using System;

namespace Assets.Scripts.Core.Social {
    public interface ISocialResult {
        String Error { get; }
    }
}
