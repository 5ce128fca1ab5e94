/*
 * Lists the two external sign-in providers the code can name, FACEBOOK and GOOGLE.
 */
namespace Assets.Scripts.Core {
    public enum AuthenticatorKind {
        FACEBOOK,
        GOOGLE
    }
}
