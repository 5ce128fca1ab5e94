/*
 * Button that shows and toggles a social login. ConnectedText and ToConnectText are text keys
 * resolved through LangProvider, with a colour for each state. Only Facebook is wired; the Google
 * kind always shows the unconnected state and ignores clicks.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    class SocialConnectButton : MonoBehaviour
    {
        public AuthenticatorKind SocialKind;
        public string ConnectedText;
        public Color ConnectedColor;
        public string ToConnectText;
        public Color ToConnectColor;
        public Text label;

        private void Start()
        {
            switch (SocialKind)
            {
                case AuthenticatorKind.FACEBOOK:
                    // The label starts from the current Facebook login state.
                    this.SetConnected(FacebookSocialNetwork.Instance.IsLoggedIn());
                    break;
                case AuthenticatorKind.GOOGLE:
                    this.SetConnected(false);
                    break;
            }

        }

        public void SetConnected(bool connected)
        {
            // Text and colour are always set together for the chosen state.
            if (connected)
            {
                label.text = LangProvider.GetText(ConnectedText);
                label.color = ConnectedColor;
            }
            else
            {
                label.text = LangProvider.GetText(ToConnectText);
                label.color = ToConnectColor;
            }
        }

        public void OnButtonClick()
        {
            switch (SocialKind)
            {
                case AuthenticatorKind.FACEBOOK:
                    if (FacebookSocialNetwork.Instance.IsLoggedIn())
                    {
                        // The label flips to unconnected before the logout call, without waiting
                        // for its outcome.
                        this.SetConnected(false);
                        GameManager.Instance.LogoutFacebook();
                    }
                    else
                    {
                        GameManager.Instance.LoginFacebook(delegate (ISocialLoginResult result)
                        {
                            // Only a successful login updates the label; on error it keeps the
                            // unconnected text.
                            if (result.Error == null)
                            {
                                this.SetConnected(true);
                            }
                        });
                    }

                    break;
                case AuthenticatorKind.GOOGLE:

                    break;
            }
        }
        
    }
}
