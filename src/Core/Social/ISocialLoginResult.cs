/*
 * Login result that exposes a Token string and a CognitoKey string.
 */
namespace Assets.Scripts.Core.Social {
    public interface ISocialLoginResult : ISocialResult {
        string Token {
            get; }

        string CognitoKey {
            get; }
    }
}
