using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
    /// <summary>
    /// A class to represent Facebook access tokens.
    /// </summary>
    public class AccessToken
    {
        /// <summary>
        /// Creates a new instance of access token.
        /// </summary>
        /// <param name="tokenString">Token string</param>
        /// <param name="userId">User identifier</param>
        /// <param name="expirationTime">Expiration time</param>
        /// <param name="permissions">Associated permissions</param>
        public AccessToken(
            string tokenString,
            string userId,
            DateTime expirationTime,
            IEnumerable<string> permissions)
        {
            if (string.IsNullOrEmpty(tokenString))
            {
                throw new ArgumentNullException("tokenString");
            }

            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException("userId");
            }

            // DateTime.MinValue is treated as "never set", so a default DateTime is rejected.
            if (expirationTime == DateTime.MinValue)
            {
                throw new ArgumentException("Expiration time is unassigned");
            }

            // An empty permissions sequence is accepted. Only null is rejected.
            if (permissions == null)
            {
                throw new ArgumentNullException("permissions");
            }

            this.TokenString = tokenString;
            this.ExpirationTime = expirationTime;
            this.Permissions = permissions;
            this.UserId = userId;
        }

        /// <summary>
        /// Gets or sets the current access token.
        /// </summary>
        /// <value>The current access token.</value>
        public static AccessToken CurrentAccessToken{ get; internal set; }

        /// <summary>
        /// Gets the token string.
        /// </summary>
        /// <value>The token string.</value>
        public string TokenString { get; internal set; }

        /// <summary>
        /// Gets the time when the session expires.
        /// </summary>
        /// <value>The time when the session expires.</value>
        public DateTime ExpirationTime { get; internal set; }

        /// <summary>
        /// Gets list of permissions granted for this access token.
        /// </summary>
        /// <value>List of permissions granted for this access token.</value>
        public IEnumerable<string> Permissions { get; internal set; }

        /// <summary>
        /// Gets the user ID.
        /// </summary>
        /// <value>The user ID.</value>
        public string UserId { get; internal set; }

        /// <summary>
        /// Produces a flat JSON object of strings. The permissions are joined with commas, for
        /// example "email,public_profile". The expiry is written as whole seconds as returned by
        /// Utilities.TotalSeconds.
        /// </summary>
        internal string ToJson()
        {
            var dictionary = new Dictionary<string, string>();

            dictionary[LoginResult.PermissionsKey] =
                string.Join(",", this.Permissions.ToArray());
            dictionary[LoginResult.ExpirationTimestampKey] =
                Utilities.TotalSeconds(this.ExpirationTime).ToString();
            dictionary[LoginResult.AccessTokenKey] = this.TokenString;
            dictionary[LoginResult.UserIdKey] = this.UserId;

            return Json.Serialize(dictionary);
        }
    }
}
