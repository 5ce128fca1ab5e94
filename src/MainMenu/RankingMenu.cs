/*
 * Drives the ranking screen. A two-way toggle picks the friends or the global board. This class
 * recolours the two labels, shows either the invite button or the no-connection label, and hands
 * the chosen id to RankingProfileList.LoadRanking. The friends board needs a Facebook login;
 * without one the list is cleared instead of loaded. Toggle changes only reach this class after
 * Start has registered the listener.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    class RankingMenu : MenuForm
    {
        private static Color LIGHT_BLUE_COLOR = new Color(0f, 1f, 1f, 1f);
        private static Color DARK_BLUE_COLOR = new Color(0.176f, 0.274f, 0.294f, 1f);
        
        public RankingProfileList ItemList;
        public RadioGroup ToggleButtons;

        public Button InviteFriendsButton;
        public Text LabelFriends;
        public Text LabelGlobal;
        public Text LabelSocialNetworkNoConnection;

        public AudioClip ClickOptionAudio;

        public static RankingMenu Instance;

        private void Awake()
        {
            // Keeps the first instance as the shared Instance; any later copy destroys its own
            // GameObject.
            if (Instance == null) Instance = this;
            else Destroy(gameObject);
        }

        private void Start()
        {
            ToggleButtons.SetValueListener(OnRankingValueChange);
        }
        
        private void Update()
        {
        }

        public override void Open()
        {
            base.Open();
            // -1 means nothing has been loaded yet, so the first open shows friends. If global was
            // the last board, reopening leaves it as it is.
            if (ItemList.LastRankingLoaded == RankingProfileList.FRIENDS_RANKING_ID || ItemList.LastRankingLoaded == -1)
            {
                UpdateFriendsRankingState();
            }
        }

        public void InviteFriend()
        {
            SoundManager.Instance.PlayAudio(ClickOptionAudio);
            GameManager.Instance.SendInvite();
        }

        private void UpdateFriendsRankingState()
        {
            if (FacebookSocialNetwork.Instance.IsLoggedIn())
            {
                ItemList.LoadRanking(RankingProfileList.FRIENDS_RANKING_ID);
                LabelSocialNetworkNoConnection.gameObject.SetActive(false);
                InviteFriendsButton.gameObject.SetActive(true);
            }   
            else
            {
                ItemList.ClearRanking();
                LabelSocialNetworkNoConnection.gameObject.SetActive(true);
                InviteFriendsButton.gameObject.SetActive(false);
            }
        }

        public void OnRankingValueChange(byte rankingId)
        {
            SoundManager.Instance.PlayAudio(ClickOptionAudio);

            switch (rankingId)
            {
                case RankingProfileList.FRIENDS_RANKING_ID:
                    LabelGlobal.color = DARK_BLUE_COLOR;
                    LabelFriends.color = LIGHT_BLUE_COLOR;
                    UpdateFriendsRankingState();
                    // When logged in, UpdateFriendsRankingState has already loaded friends and
                    // added the own row. So the LoadRanking below finds a non-empty list with the
                    // same id and does nothing.
                    if (!FacebookSocialNetwork.Instance.IsLoggedIn()) return;
                    break;
                case RankingProfileList.GLOBAL_RANKING_ID:
                    LabelFriends.color = DARK_BLUE_COLOR;
                    LabelGlobal.color = LIGHT_BLUE_COLOR;
                    // The global board needs no login, so both friends-only widgets are hidden.
                    InviteFriendsButton.gameObject.SetActive(false);
                    LabelSocialNetworkNoConnection.gameObject.SetActive(false);
                    break;
            }
            ItemList.LoadRanking(rankingId);

        }

    }
}
