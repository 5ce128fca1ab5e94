/*
 * Minimal social profile made of an Id plus first and last names, all strings.
 */
namespace Assets.Scripts.Core.Social {
    public interface ISocialProfile {
        string Id { get; }

        string FirstName { get; }

        string LastName { get; }
    }
}
