/*
 * Callback-based contract for a social network, in which each operation takes an optional callback
 * typed to its own result interface.
 */
namespace Assets.Scripts.Core.Social {
    /// <summary>
    /// The constraint limits every callback to ISocialResult types, so each callback can read an
    /// Error string.
    /// </summary>
    public delegate void SocialNetworkDelegate<T>(T result) where T : ISocialResult;

    public interface ISocialNetwork {
        void Login(SocialNetworkDelegate<ISocialLoginResult> callback = null);

        void Logout(SocialNetworkDelegate<ISocialLoginResult> callback = null);

        bool IsLoggedIn();

        void LoadProfile(SocialNetworkDelegate<ISocialProfileResult> callback = null);

        void LoadFriends(SocialNetworkDelegate<ISocialFriendsResult> callback = null);

        void SendInvite(SocialNetworkDelegate<ISocialInviteResult> callback = null);

        /// <summary>
        /// The score is a uint, so a negative score cannot be passed.
        /// </summary>
        void ShareScore(uint score, SocialNetworkDelegate<ISocialScoreResult> callback = null);
    }
}
