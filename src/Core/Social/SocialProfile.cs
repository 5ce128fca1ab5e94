/*
 * Plain mutable data holder for a social user's id and name.
 */
namespace Assets.Scripts.Core.Social
{
    public class SocialProfile : ISocialProfile
    {
        public string Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
