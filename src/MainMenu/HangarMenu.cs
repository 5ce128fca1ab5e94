/*
 * Hangar form, a MenuForm singleton, that refreshes the equipped-gear panels when it opens and
 * opens the store for each gear type or for crystals. It also runs a one-step tutorial. If the
 * journey tutorial is done but this one is not, the player has at least 100 datapoints and
 * propellant is 1, every panel but propellants is dimmed and the back key is blocked. The
 * propellant upgrade callback then shows a help panel whose dismissal restores everything.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Core;
    using Assets.Scripts.GUI;
    using Assets.Scripts.PlayerPkg.Gears;
    using Assets.Scripts.Utils;
    using UnityEngine;
    using UnityEngine.EventSystems;

    internal class HangarMenu : MenuForm
    {
        public static HangarMenu Instance;

        public HangarGearPanel[] gearPanels;

        public CanvasGroup TopPanel;

        public CanvasGroup BottomPanel;

        public CanvasGroup ShieldRegenAttribute;

        public AttributePanel Propellants;

        public CanvasGroup Shield;

        public CanvasGroup Health;

        public CanvasGroup PropellantRegen;

        /// <summary>
        /// True from the start of the tutorial until the follow-up help is dismissed. While true,
        /// OnBackKeyPress does nothing.
        /// </summary>
        private bool isInTutorial;

        private void Awake()
        {
            // The first instance is kept, and later ones destroy their own GameObject.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void OpenWeaponStore()
        {
            OpenStore(GearType.WEAPON);
        }

        public void OpenStatsStore()
        {
            OpenStore(GearType.STATS);
        }

        public void OpenPowerUpStore()
        {
            OpenStore(GearType.POWERUP);
        }

        public void OpenCrystalStore()
        {
            // Close runs first so analytics, the save and menu reactivation happen before the
            // store form opens with this form as its caller.
            Close();
            StoreMenu.Instance.OpenCrystal(this);
        }

        private void OpenStore(GearType type)
        {
            Close();

            StoreMenu.Instance.Open(type, this);
        }

        public override void Open()
        {
            base.Open();

            for (int i = 0; i < gearPanels.Length; i++)
            {
                gearPanels[i].UpdateItem();
            }

            if (!GameManager.Instance.MainPlayerData.HasMadeTutorial && GameManager.Instance.MainPlayerData.HasMadeTutorialJourney)
            {
                // For example, 150 datapoints with propellant 1 starts the tutorial, while 150
                // with propellant 2 falls through to the ordinary tip below.
                if (GameManager.Instance.MainPlayerData.DataPointManager.Coins.GetValue() >= 100
                    && GameManager.Instance.MainPlayerData.Propellant.GetValue().GetValue() == 1)
                {
                    isInTutorial = true;
                    DesactivePanel(TopPanel);
                    DesactivePanel(BottomPanel);
                    DesactivePanel(ShieldRegenAttribute);
                    DesactivePanel(Shield);
                    DesactivePanel(Health);
                    DesactivePanel(PropellantRegen);
                    // Propellants is the only panel left usable, and upgrading it calls
                    // OnUpgradePropellant.
                    Propellants.OnUpgradeAttribute = OnUpgradePropellant;

                    HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                    {
                        description = LangProvider.GetText("L0119"),
                        animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.NONE,
                        backKeyAction = delegate { }
                    });

                    // The hangar tip flag is cleared here, and the return skips the tip check
                    // below.
                    GamePreferences.SHOW_HANGAR_TIP.SetValue(false);

                    return;
                }
            }

            // The flag is cleared before the help is shown, so the tip appears only once.
            if (GamePreferences.SHOW_HANGAR_TIP.GetValue())
            {
                GamePreferences.SHOW_HANGAR_TIP.SetValue(false);

                HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                {
                    description = LangProvider.GetText("L0120"),
                    animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.NONE,
                    backKeyAction = delegate { }
                });
            }
        }

        /// <summary>
        /// After the propellant upgrade, a second help panel is shown. Only its back-key action
        /// ends the tutorial: it restores the panels, unhooks the callback and sets
        /// HasMadeTutorial.
        /// </summary>
        private void OnUpgradePropellant()
        {
            HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
            {
                description = LangProvider.GetText("L0120"),
                animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.NONE,
                backKeyAction = delegate
                {
                    this.isInTutorial = false;

                    ActivePanel(TopPanel);
                    ActivePanel(BottomPanel);
                    ActivePanel(ShieldRegenAttribute);
                    ActivePanel(Shield);
                    ActivePanel(Health);
                    ActivePanel(PropellantRegen);

                    Propellants.OnUpgradeAttribute = null;
                    GameManager.Instance.MainPlayerData.HasMadeTutorial = true;
                }
            });
        }

        /// <summary>
        /// The back key cannot leave the hangar while the tutorial runs.
        /// </summary>
        public override void OnBackKeyPress()
        {
            if (!isInTutorial)
            {
                base.OnBackKeyPress();
            }
        }

        /// <summary>
        /// Half alpha and no interaction mark a panel as locked. ActivePanel restores full alpha
        /// and interaction.
        /// </summary>
        private void DesactivePanel(CanvasGroup canvasGroup)
        {
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0.5f;
        }

        private void ActivePanel(CanvasGroup canvasGroup)
        {
            canvasGroup.interactable = true;
            canvasGroup.alpha = 1f;
        }
    }
}
