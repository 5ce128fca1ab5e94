/*
 * Profile form for a ranking user. It shows the user's first name and highest datapoints, and
 * draws their ship by reading the user's stored data into a new PlayerData. Closing it returns to
 * the ranking menu.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Core;
    using Assets.Scripts.PlayerPkg;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    internal class ProfileMenu : MenuForm
    {
        public static ProfileMenu Instance;

        public AlroniaUser profile;
        public Text NameLabel;
        public Text DatapointsLabel;
        public GameObject ShipPlayer;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        public override void Open()
        {
            base.Open();

            this.NameLabel.text = this.profile.FirstName;

            this.DatapointsLabel.text = Convert.ToString(this.profile.HighestDatapoints);

            // A fresh PlayerData keeps the main player's data untouched while the profile's gear
            // is shown.
            var playerData = new PlayerData();
            RankingSaveBuilder.Read(playerData, this.profile.Data);

            var playerGearSpriteLoader = ShipPlayer.GetComponent<PlayerGearSpriteLoader>();
            playerGearSpriteLoader.LoadData(playerData);
        }

        public override void Close()
        {
            base.Close();

            // The base close reactivates the main menu first, and then the ranking menu is
            // reopened on top.
            RankingMenu.Instance.Open();
        }
    }
}
