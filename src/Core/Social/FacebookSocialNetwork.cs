/*
 * Connects the game to the Facebook SDK as a persistent singleton MonoBehaviour. It implements
 * ISocialNetwork for login, logout, profile, friends, invites and score sharing. On Awake it
 * initializes the SDK, or reuses an existing init, and activates the app. If a session already
 * exists, it hands the access token to the AWS authenticator under COGNITO_LOGIN_KEY. Each public
 * operation swaps a null callback for a no-op, checks the login state and reports through one of
 * the private result classes, where a non-null Error means failure. Profile and friends results
 * keep the raw Graph response dictionary and convert it with ToProfile each time they are read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Assets.Scripts.Utils;


namespace Assets.Scripts.Core.Social
{
    public class FacebookSocialNetwork : MonoBehaviour, ISocialNetwork
    {
        /// <summary>
        /// Provider key sent along with every access token, both to the authenticator in Awake and
        /// in SocialLoginResult.CognitoKey.
        /// </summary>
        private const string COGNITO_LOGIN_KEY = "graph.facebook.com";
        public static FacebookSocialNetwork Instance;
        /// <summary>
        /// Common base of all result types: the success constructors of the subclasses pass null
        /// here, so a null Error is the only success signal.
        /// </summary>
        private class SocialResult : ISocialResult
        {
            private string error;

            public SocialResult(string error)
            {
                this.error = error;
            }

            public string Error
            {
                get { return error; }
            }
        }

        /// <summary>
        /// On success it carries the dialog's Cancelled flag; the error constructor forces
        /// Cancelled to false, so callers must check Error before Cancelled.
        /// </summary>
        private class SocialInviteResult : SocialResult, ISocialInviteResult
        {
            private bool cancelled;

            public SocialInviteResult(string error) : base(error)
            {
                this.cancelled = false;
            }

            public SocialInviteResult(bool cancelled) : base(null)
            {
                this.cancelled = cancelled;
            }

            public bool Cancelled { get { return cancelled; } }
        }

        /// <summary>
        /// Same shape as the invite result, used for the outcome of the share-link dialog in
        /// ShareScore.
        /// </summary>
        private class SocialScoreResult : SocialResult, ISocialScoreResult
        {
            private bool cancelled;

            public SocialScoreResult(string error) : base(error)
            {
                this.cancelled = false;
            }

            public SocialScoreResult(bool cancelled) : base(null)
            {
                this.cancelled = cancelled;
            }

            public bool Cancelled { get { return cancelled; } }
        }

        /// <summary>
        /// Token and CognitoKey are implemented explicitly, so they can be read only through
        /// ISocialLoginResult. Both are null on error. Logout builds a success result with the key
        /// set and a null token.
        /// </summary>
        private class SocialLoginResult : SocialResult, ISocialLoginResult
        {
            private String cognitoKey;
            private string token;

            public SocialLoginResult(string error) : base(error)
            {
                cognitoKey = null;
                token = null;
            }

            public SocialLoginResult(string cognitoKey, string token) : base(null)
            {
                this.cognitoKey = cognitoKey;
                this.token = token;
            }

            string ISocialLoginResult.Token
            {
                get { return token; }
            }

            string ISocialLoginResult.CognitoKey
            {
                get { return cognitoKey; }
            }
        }

        private class SocialProfileResult : SocialResult, ISocialProfileResult
        {
            private IDictionary<string, object> data;

            public SocialProfileResult(string error) : base(error)
            {
                data = null;
            }

            public SocialProfileResult(IDictionary<string, object> data) : base(null)
            {
                this.data = data;
            }

            /// <summary>
            /// The profile is rebuilt by ToProfile on every read and is only meaningful when Error
            /// is null, because the error constructor leaves data null.
            /// </summary>
            public ISocialProfile Profile
            {
                get { return ToProfile(data); }
            }
        }

        private class SocialFriendsResult : SocialResult, ISocialFriendsResult
        {
            private IDictionary<string, object> data;

            public SocialFriendsResult(string error) : base(error)
            {
                data = null;
            }

            public SocialFriendsResult(IDictionary<string, object> data) : base(null)
            {
                this.data = data;
            }

            /// <summary>
            /// Expects the response shape requested in LoadFriends: a "friends" object whose "data"
            /// list holds dictionaries with id, first_name and last_name. If the "friends" key is
            /// missing, the result is an empty list. A new list is built on every read.
            /// </summary>
            public List<ISocialProfile> Friends
            {
                get
                {
                    List<ISocialProfile> friends = new List<ISocialProfile>();
                    object val;
                    if (data.TryGetValue("friends", out val))
                    {
                        // Hard casts: a response that is not a Dictionary holding a List under
                        // "data" throws here, not an empty result.
                        List<object> friendList = (List<object>)((Dictionary<string, object>)val)["data"];
                        for (int i = 0; i < friendList.Count; i++)
                        {
                            Dictionary<string, object> entry = (Dictionary<string, object>)friendList[i];
                            Debug.Log("Friend: " + entry["first_name"] + " " + entry["last_name"]);
                            friends.Add(ToProfile(entry));
                        }
                    }
                    return friends;
                }
            }
        }

        void Awake()
        {
            // Both branches do the same steps, so when the SDK was already initialized (for
            // example by an earlier instance) the app is still activated and an existing session
            // is re-authenticated; in the other branch the steps wait for FB.Init's completion
            // callback.
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                if (FB.IsLoggedIn)
                {
                    AwsCloudManager.Instance.GetAuthenticator().Login(COGNITO_LOGIN_KEY, AccessToken.CurrentAccessToken.TokenString);
                }
            }
            else
            {
                FB.Init(() =>
                {
                    FB.ActivateApp();
                    if (FB.IsLoggedIn)
                    {
                        AwsCloudManager.Instance.GetAuthenticator().Login(COGNITO_LOGIN_KEY, AccessToken.CurrentAccessToken.TokenString);
                    }
                });
            }

            //Singleton antes da destruição
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
            // Keeps this object across scene loads so the singleton and the SDK session state
            // outlive the scene that created them.
            DontDestroyOnLoad(this);
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// If already logged in, it answers synchronously with the current token and shows no
        /// dialog. Otherwise the read-permission login asks for public_profile and user_friends,
        /// which LoadFriends needs to get the friends field.
        /// </summary>
        public void Login(SocialNetworkDelegate<ISocialLoginResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (FB.IsLoggedIn)
            {
                callback(new SocialLoginResult(COGNITO_LOGIN_KEY, AccessToken.CurrentAccessToken.TokenString));
            }
            else
            {
                FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, result =>
                {
                	// Success is judged by the SDK's login state after the dialog, and the token
                	// comes from the result. When the SDK gives no error text (for example the
                	// player closed the dialog), a fixed message is used instead.
                	if (FB.IsLoggedIn) {
                        callback(new SocialLoginResult(COGNITO_LOGIN_KEY, result.AccessToken.TokenString));
                    } else {
                        callback(new SocialLoginResult(result.Error == null ? "Login com Facebook não efetuado!" : result.Error));
                    }
                });
            }
        }

        /// <summary>
        /// The callback runs only when a session exists; when not logged in, nothing happens and
        /// the callback is never invoked.
        /// </summary>
        public void Logout(SocialNetworkDelegate<ISocialLoginResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
                callback(new SocialLoginResult(COGNITO_LOGIN_KEY, null));
            }
        }

        /// <summary>
        /// Fails at once through the callback when not logged in. Otherwise it requests exactly the
        /// id, first_name and last_name fields that ToProfile reads.
        /// </summary>
        public void LoadProfile(SocialNetworkDelegate<ISocialProfileResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (!FB.IsLoggedIn)
            {
                callback(new SocialProfileResult("Não foi possível carregar perfil pois o Facebook não está logado"));
                return;
            }

            FB.API("/me?fields=id,first_name,last_name", HttpMethod.GET, result =>
            {
                if (result.Error != null)
                {
                    callback(new SocialProfileResult(result.Error));
                }
                else
                {
                    callback(new SocialProfileResult(result.ResultDictionary));
                }
            });
        }

        public void LoadFriends(SocialNetworkDelegate<ISocialFriendsResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (!FB.IsLoggedIn)
            {
                callback(new SocialFriendsResult("Não foi possível carregar os amigos pois o Facebook não está logado"));
                return;
            }

            // Asks for at most 50 friends, each with the three fields ToProfile needs, nested
            // under "friends.data" as the Friends property expects.
            FB.API("/me?fields=friends.limit(50).fields(last_name,first_name,id)", HttpMethod.GET, result =>
            {
                Debug.Log("Load Friends");
                if (result.Error != null)
                {
                    Debug.LogWarning("Failed Load Friends: " + result.Error);

                    callback(new SocialFriendsResult(result.Error));
                }
                else
                {
                    callback(new SocialFriendsResult(result.ResultDictionary));
                }
            });
        }

        /// <summary>
        /// Fails at once when not logged in. Otherwise it opens the mobile app-invite dialog; with
        /// no error, the result reports only whether the player cancelled.
        /// </summary>
        public void SendInvite(SocialNetworkDelegate<ISocialInviteResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (!FB.IsLoggedIn)
            {
                callback(new SocialInviteResult("Não foi possível enviar o convite pois o Facebook não está logado"));
                return;
            }

            FB.Mobile.AppInvite(new Uri("https://fb.me/APP_LINK_ID"),
                new Uri("https://media.example/icon_design.png"), result =>
                {
                    if (result.Error != null)
                    {
                        callback(new SocialInviteResult(result.Error));
                    }
                    else
                    {
                        callback(new SocialInviteResult(result.Cancelled));
                    }
                }
            );
        }

        /// <summary>
        /// The share text is the localized text for key L0074 followed directly by the score and "
        /// datapoints", so a score of 120 gives that text, then "120 datapoints". The outcome is
        /// reported like SendInvite's: error, or the cancelled flag.
        /// </summary>
        public void ShareScore(uint score, SocialNetworkDelegate<ISocialScoreResult> callback = null)
        {
            callback = callback ?? delegate { };
            if (!FB.IsLoggedIn)
            {
                callback(new SocialScoreResult("Não foi possível enviar a pontuação pois o Facebook não está logado"));
                return;
            }

            FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=br.com.brimetro.alronia"),
                "Alronia",
                 LangProvider.GetText("L0074") + score + " datapoints",
                new Uri("https://media.example/icon_design.png"),
                 result =>
                {
                    if (result.Error != null)
                    {
                        callback(new SocialScoreResult(result.Error));
                    }
                    else
                    {
                        callback(new SocialScoreResult(result.Cancelled));
                    }
                });
        }

        /// <summary>
        /// Builds a fresh SocialProfile by casting the "id", "first_name" and "last_name" entries
        /// to string. A missing key or a non-string value throws, not a partly filled profile.
        /// </summary>
        private static ISocialProfile ToProfile(IDictionary<string, object> data)
        {
            SocialProfile profile = new SocialProfile();
            profile.Id = (string)data["id"];
            if (profile.FirstName == null)
                profile.FirstName = (string)data["first_name"];
            if (profile.LastName == null)
                profile.LastName = (string)data["last_name"];
            return profile;
        }
    }
}
