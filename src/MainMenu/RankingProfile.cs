/*
 * One row of the ranking list. It holds the text, ship and supply image slots that
 * RankingProfileList fills, plus the profile it shows, and turns a click into a request to open
 * that profile.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class RankingProfile : MonoBehaviour, IPointerClickHandler
    {
        public Text NameText;
        public Text PositionText;
        public Text DatapointsText;
        public Text DistanceText;
        public RectTransform ShipObject;
        public Image WeaponSupplyImage;
        public Image ArmorSupplyImage;
        public Image ContinueSupplyImage;
        public Image ShieldSupplyImage;
        public Image InsanitySupplyImage;
        public Image PropellentSupplyImage;
        public GameObject SelectedPanel;

        /// <summary>
        /// Assigned each time RankingProfileList fills the row; the click handler reports back
        /// through it.
        /// </summary>
        public RankingProfileList RankingProfileList { get; set; }
        public AlroniaUser Profile { get; set; }

        public void ActiveSelect()
        {
            SelectedPanel.SetActive(true);
        }

        public void DesactiveSelect()
        {
            SelectedPanel.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // ItemSelected closes the ranking menu and opens the profile menu with this row's
            // Profile.
            RankingProfileList.ItemSelected(this);
        }
    }
}
