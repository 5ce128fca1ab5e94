/*
 * Assembles the main menu scene in code. It builds the ship rig with its camera and the logo, then
 * the canvas with its manager, store, touch indicators and coin displays. Next come the
 * flying-button panel on the rig and the help overlay, then the forms for store, hangar, ranking
 * and profile, settings, credits and name registration. The static Canvas is assigned right after
 * the rig and before anything that parents to it, since MenuTouchIndicator and MenuFormOf both
 * read it. Every form is made through MenuFormOf, which hides its window and hands back the
 * window's transform for the caller to fill. The store component created early is passed into
 * BuildStore, so both store handlers share the same four crystal pack definitions.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Store;
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.Event;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.CameraPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Supplies;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	/// <summary>
	/// The main menu. The ship, the camera and the menu panel ride a rig that the intro task moves up until the ship is
	/// 5 units below the logo (0, 30). On the rig the ship rests at (0, 0) or (0, 2) (screen 360, 192 or 256) and the flying
	/// buttons wait around it: Play (0, 7), Hangar (-6, 3.5), Ranking (6, 3.5). A drag flings the ship the opposite way; with
	/// the ship's drag its brakes carry it back to where it started unless a button, pulling from 3.5 units, catches it where
	/// the brakes end (4 units out at full drag). Back at (0, 2) after a form, the ship drifts up to a unit and stops.
	/// </summary>
	public static partial class GameScenes
	{
		/// <summary>
		/// StoreItemParts gives MenuTextColor and MenuTitleColor to every store item, while
		/// MenuForSaleColor goes only to gear items.
		/// </summary>
		private static readonly Color MenuTextColor = new Color(0.8f, 0.9f, 1f, 1f);
		private static readonly Color MenuTitleColor = Color.white;
		private static readonly Color MenuForSaleColor = new Color(1f, 0.8f, 0.2f, 1f);

		static partial void BuildMenuScene()
		{
			// The ship comes first: a menu button's OverlapCircle sees the first collider in its range.
			Transform rig = BuildMenuShip();

			// The canvas has no parent. It is stored in the static Canvas before BuildPanels, the
			// touch indicators and every MenuFormOf call use it.
			Canvas = Kit.Ui("MenuCanvas").transform;
			Kit.Obj("MainMenuManager", null, typeof(MainMenuManager)).GetComponent<MainMenuManager>().menuMusic = Kit.Clip("music_menu", 60f);
			AlroniaStore alroniaStore = Kit.Obj("AlroniaStore", null, typeof(AlroniaStore)).GetComponent<AlroniaStore>();
			alroniaStore.PurchasedItemAudio = Kit.Clip("purchased");

			BuildPanels(Canvas);
			// Each indicator's name is also its tag. The slide indicator gets 0 fingers and the
			// double-touch one gets 1.
			MenuTouchIndicator("SlideTouchIndicator", 0);
			MenuTouchIndicator("DoubleTouchIndicator", 1);

			// MenuPanel is parented to the rig, not the canvas, so the panel and its flying
			// buttons move with the ship and camera. The controller that drives them sits on the
			// canvas.
			GameObject panel = Kit.Ui("MenuPanel", rig);
			MainMenuButtonsController controller = Kit.Ui("MainMenuButtonsController", Canvas, typeof(MainMenuButtonsController)).GetComponent<MainMenuButtonsController>();
			controller.Panel = panel;
			controller.OpenStoreAudio = Kit.Clip("open_store");
			controller.CoinDisplayPanel = Kit.Ui("CoinDisplayPanel", Canvas);
			// A single transaction label prefab, whose Entry state carries SelfDestroy, is shared
			// by both coin displays.
			CoinTransactionDisplayLabel transaction = Kit.Prefab("CoinTransaction", typeof(RectTransform), typeof(Text), typeof(CoinTransactionDisplayLabel)).GetComponent<CoinTransactionDisplayLabel>();
			Kit.Animator(transaction.gameObject, new RuntimeAnimatorController().State("Entry", "SelfDestroy", 1f));
			MenuCoinDisplay(Kit.Ui("DatapointsDisplay", controller.CoinDisplayPanel.transform).AddComponent<DataPointsAnimatedDisplay>(), transaction);
			MenuCoinDisplay(Kit.Ui("CrystalsDisplay", controller.CoinDisplayPanel.transform).AddComponent<CrystalAnimatedDisplay>(), transaction);
			// The coin panel is hidden only after both displays are built inside it.
			controller.CoinDisplayPanel.SetActive(false);
			// The fourth argument is the controller function name, given as a string, and the
			// fifth is a text key. The ranking button maps to SocialRanking.
			controller.ButtonPlay = FlyingButton(panel.transform, controller, "PlayButton", "Play", "L0367", new Vector3(0f, 7f, 0f));
			controller.ButtonHangar = FlyingButton(panel.transform, controller, "HangarButton", "Hangar", "L0368", new Vector3(-6f, 3.5f, 0f));
			controller.ButtonSocial = FlyingButton(panel.transform, controller, "RankingButton", "SocialRanking", "L0369", new Vector3(6f, 3.5f, 0f));
			controller.ButtonCrystalStore = MenuKit.Button(panel.transform, "CrystalStoreButton", "L0370", controller.CrystalStore);

			// The help lines start hidden and are switched by StateAction callbacks on the Show
			// and Hide states of the overlay animator.
			GameObject help = Kit.Ui("HelpOverlay", panel.transform);
			GameObject lines = Kit.Ui("HelpLines", help.transform);
			lines.SetActive(false);
			HelpWindow helpWindow = help.AddComponent<HelpWindow>();
			helpWindow.animator = Kit.Animator(help, new RuntimeAnimatorController()
				.State("Show", new StateAction(() => lines.SetActive(true))).State("Hide", new StateAction(() => lines.SetActive(false))));
			helpWindow.ShowHelpAudio = Kit.Clip("show_help_window");
			helpWindow.HideHelpAudio = Kit.Clip("hide_help_window");
			MenuKit.Label(lines.transform, "HelpTitle", "L0362");
			MenuKit.Label(lines.transform, "HelpMove", "L0363");
			MenuKit.Label(lines.transform, "HelpWeapon", "L0364");
			MenuKit.Label(lines.transform, "HelpDatapoints", "L0365");
			Kit.Button(panel.transform, "HelpButton", "?", helpWindow.OnHelpButtonClick);

			// BuildStore receives the store component made above so it can fill its pack list.
			// BuildSettings and BuildCredits return their forms so that the buttons here can bind
			// to Open.
			BuildStore(alroniaStore);
			BuildHangar();
			BuildRanking();
			MenuKit.Button(panel.transform, "SettingsButton", "L0371", BuildSettings().Open);
			MenuKit.Button(panel.transform, "CreditsButton", "L0373", BuildCredits().Open);
			BuildRegisterName();
		}

		/// <summary>The menu ship on its rig, with the camera that rides along (it does not follow the ship).</summary>
		private static Transform BuildMenuShip()
		{
			// The rig is a plain object with the ship and camera as children, so moving the rig
			// moves both. The logo is built without a parent and stays at its own position.
			GameObject rig = Kit.Obj("MenuShipRig");
			GameObject ship = Kit.Obj("MenuShip", rig.transform, typeof(PlayerMovement), typeof(CircleCollider2D), typeof(PropellantControl), typeof(PlayerMainMenu));
			ship.tag = "MainPlayer";
			// The drag stops the speed a button's pull leaves within a unit; the light mass lets a sling still reach a button.
			ship.GetComponent<Rigidbody2D>().mass = 0.5f;
			ship.GetComponent<Rigidbody2D>().drag = 10f;
			ship.GetComponent<CircleCollider2D>().radius = 1f;

			PropellantControl thrusters = ship.GetComponent<PropellantControl>();
			thrusters.shipTransform = ship.transform;
			thrusters.PropellantColor = new Color(0f, 1f, 1f, 1f);
			// Each thruster is its own child of the ship and differs only in the angle given to
			// MenuThruster: 0 for the back one, ±45 for the back sides and ±135 for the top ones.
			thrusters.back = MenuThruster(ship.transform, "BackThruster", 0);
			thrusters.back_left = MenuThruster(ship.transform, "BackLeftThruster", -45);
			thrusters.back_right = MenuThruster(ship.transform, "BackRightThruster", 45);
			thrusters.top_left = MenuThruster(ship.transform, "TopLeftThruster", -135);
			thrusters.top_right = MenuThruster(ship.transform, "TopRightThruster", 135);

			// The pulse prefab holds the explosion prefab and its sound, and the menu ship keeps
			// the pulse's transform rather than its component.
			GameObject pulse = Kit.Prefab("MenuGravityPulse", typeof(Transform), typeof(GravityPulse));
			GravityPulse gravityPulse = pulse.GetComponent<GravityPulse>();
			gravityPulse.pulseExplodePrefab = Kit.Prefab("PulseExplosion", typeof(Transform), typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy));
			gravityPulse.explosionAudio = Kit.Clip("gravity_pulse", 1f);
			PlayerMainMenu menuShip = ship.GetComponent<PlayerMainMenu>();
			menuShip.GravityPulsePrefab = pulse.transform;
			// The world ship's slots use the Default sorting layer; the ranking row and the
			// profile ship call the same helper with UI.
			menuShip.GearSpriteLoader = MenuGearSlots(ship, "Default");

			GameObject camera = Kit.Obj("MenuCamera", rig.transform, typeof(Camera), typeof(BoxCollider2D), typeof(PlayerCamera));
			camera.tag = "MainCamera";
			// The orthographic size is half the view height, chosen so the view is 22 units wide.
			// On 1080 x 1920 this gives 22 / 1080 × 1920 / 2 ≈ 19.56, so the view is 39.1 tall and
			// 39.1 × 1080 / 1920 = 22 wide. Because 22f is divided first, the whole expression
			// stays a float.
			camera.GetComponent<Camera>().orthographicSize = 22f / Screen.width * Screen.height / 2f;
			camera.GetComponent<BoxCollider2D>().isTrigger = true;
			PlayerCamera playerCamera = camera.GetComponent<PlayerCamera>();
			playerCamera.playerTransform = ship.transform;
			playerCamera.cameraGO = camera.GetComponent<Camera>();
			playerCamera.cameraBox = camera.GetComponent<BoxCollider2D>();
			playerCamera.FollowPlayer = false;

			PlayerMovement movement = ship.GetComponent<PlayerMovement>();
			// The movement component is given the camera built just above, so the camera has to
			// exist before this wiring.
			movement.playerCamera = playerCamera;
			movement.catapultLine = Kit.Obj("CatapultLine", ship.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			movement.slideMovementSound = Kit.Clip("slide_move");
			movement.processMoves = true;
			movement.CheckTopBound = true;

			// The logo is built outside the rig, with a circle collider of radius 2 and its own
			// tag.
			GameObject logo = Kit.Obj("MainMenuLogo", null, typeof(MainMenuLogoComponent), typeof(CircleCollider2D));
			logo.tag = "MainMenuLogo";
			logo.transform.position = new Vector3(0f, 30f, 0f);
			logo.GetComponent<CircleCollider2D>().radius = 2f;
			return rig.transform;
		}

		/// <summary>
		/// Makes one thruster child with a SpriteRenderer and a Propellant and sets its angle,
		/// stored as given.
		/// </summary>
		private static Propellant MenuThruster(Transform ship, string name, short angle)
		{
			Propellant thruster = Kit.Obj(name, ship, typeof(SpriteRenderer), typeof(Propellant)).GetComponent<Propellant>();
			thruster.angle = angle;
			return thruster;
		}

		/// <summary>Gear slots in PlayerGears order: power-up, stats, weapon.</summary>
		private static PlayerGearSpriteLoader MenuGearSlots(GameObject ship, string sortingLayer)
		{
			// The slots array runs power-up, stats, weapon. Each slot is a plain child transform
			// of the given object, which here is either the world ship or a UI object.
			PlayerGearSpriteLoader loader = ship.AddComponent<PlayerGearSpriteLoader>();
			loader.slotsGear = new[] { Kit.Obj("PowerUpSlot", ship.transform).transform, Kit.Obj("StatsSlot", ship.transform).transform, Kit.Obj("WeaponSlot", ship.transform).transform };
			loader.sortingLayer = sortingLayer;
			return loader;
		}

		private static void MenuTouchIndicator(string tag, byte fingers)
		{
			// The string is both the object name and its tag. Unity rejects a tag the project does
			// not define, so each tag passed here must exist.
			GameObject go = Kit.Ui(tag, Canvas);
			go.tag = tag;
			HelpTouchIndicator indicator = go.AddComponent<HelpTouchIndicator>();
			indicator.fingers = fingers;
			// The hand image is a child named after the tag plus Hand.
			indicator.indicatorGameObject = Kit.Ui(tag + "Hand", go.transform, typeof(Image)).transform;
		}

		private static void MenuCoinDisplay(CoinAnimatedDisplay display, CoinTransactionDisplayLabel transaction)
		{
			// The Text is added on the display object itself, not on a child. Every display set up
			// here gets the same transaction prefab and the same green and red operation colours.
			display.Text = display.gameObject.AddComponent<Text>();
			display.StartLoaded = true;
			display.TransactionDisplayPrefab = transaction;
			display.IncrementOperationColor = new Color(0f, 1f, 0f, 1f);
			display.DecrementOperationColor = new Color(1f, 0f, 0f, 1f);
		}

		private static MainMenuButton FlyingButton(Transform panel, MainMenuButtonsController controller, string name, string function, string key, Vector3 position)
		{
			// The button's CircleCollider2D is fetched, not added, then set as a trigger of radius
			// 1.5.
			MainMenuButton button = Kit.Obj(name, panel, typeof(MainMenuButton)).GetComponent<MainMenuButton>();
			button.transform.localPosition = position;
			button.GetComponent<CircleCollider2D>().isTrigger = true;
			button.GetComponent<CircleCollider2D>().radius = 1.5f;
			button.controller = controller;
			button.FunctionName = function;
			button.ButtonText = key;
			button.LineColor = new Color(0f, 1f, 1f, 1f);
			button.OnEnterAudio = Kit.Clip("menu_button_enter");
			button.ButtonLabel = Kit.Label(button.transform, name + "Label");
			EventSightEffect sight = Kit.Ui(name + "Sight", button.transform).AddComponent<EventSightEffect>();
			sight.ahAImg = (RectTransform)Kit.Ui("SightA", sight.transform).transform;
			sight.ahBImg = (RectTransform)Kit.Ui("SightB", sight.transform).transform;
			sight.ahCImg = (RectTransform)Kit.Ui("SightC", sight.transform).transform;
			sight.hImg = (RectTransform)Kit.Ui("SightH", sight.transform).transform;
			sight.ahAVelocity = 30;
			sight.ahBVelocity = 45;
			// B and H are flagged clockwise; A and C are not set here, so they keep the
			// component's default.
			sight.ahBClockwise = true;
			sight.ahCVelocity = 60;
			sight.hVelocity = 20;
			sight.hClockwise = true;
			button.sight = sight;
			return button;
		}

		/// <summary>A menu form: the component on an active object, its window (FormGameObject) hidden until opened.</summary>
		private static T MenuFormOf<T>(string name, string menuName, out Transform form) where T : MenuForm
		{
			// The component sits on an active object under the canvas while its Form child is
			// switched off, so the component stays enabled while the window is hidden.
			T menu = Kit.Ui(name, Canvas).AddComponent<T>();
			menu.FormGameObject = Kit.Ui(name + "Form", menu.transform);
			menu.FormGameObject.SetActive(false);
			menu.backButtonAudio = Kit.Clip("back_button");
			menu.MenuName = menuName;
			// The out parameter hands back the hidden window's transform so that callers add their
			// widgets inside it.
			form = menu.FormGameObject.transform;
			return menu;
		}

		private static void BuildHangar()
		{
			HangarMenu hangar = MenuFormOf<HangarMenu>("HangarMenu", "hangar", out Transform form);
			MenuKit.Label(form, "HangarTitle", "L0368");

			hangar.TopPanel = Kit.Ui("HangarTopPanel", form, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			Transform top = hangar.TopPanel.transform;
			// The hangar orders its panels weapon, stats, power-up. Weapon, Module and PowerUp are
			// used only to name the panel objects.
			hangar.gearPanels = new[] { MenuGearPanel(top, GearType.WEAPON, "Weapon"), MenuGearPanel(top, GearType.STATS, "Module"), MenuGearPanel(top, GearType.POWERUP, "PowerUp") };
			MenuKit.Button(top, "WeaponStoreButton", "L0375", hangar.OpenWeaponStore);
			MenuKit.Button(top, "ModuleStoreButton", "L0376", hangar.OpenStatsStore);
			MenuKit.Button(top, "PowerUpStoreButton", "L0377", hangar.OpenPowerUpStore);
			MenuKit.Button(top, "HangarCrystalButton", "L0380", hangar.OpenCrystalStore);

			MenuKit.Label(form, "AttributesTitle", "L0378");
			// Each attribute object also carries a CanvasGroup. The hangar keeps that group for
			// four attributes, but for Propellants it keeps the AttributePanel itself.
			hangar.Health = MenuAttribute(form, "Health", AttributePanelType.HEALTH, "L0315", "L0316").GetComponent<CanvasGroup>();
			hangar.Shield = MenuAttribute(form, "Shield", AttributePanelType.SHIELD, "L0317", "L0318").GetComponent<CanvasGroup>();
			hangar.ShieldRegenAttribute = MenuAttribute(form, "ShieldRegen", AttributePanelType.SHIELD_REGEN, "L0319", "L0320").GetComponent<CanvasGroup>();
			hangar.Propellants = MenuAttribute(form, "Propellant", AttributePanelType.PROPELLANT, "L0321", "L0322");
			hangar.PropellantRegen = MenuAttribute(form, "PropellantRegen", AttributePanelType.PROPELLANT_REGEN, "L0323", "L0324").GetComponent<CanvasGroup>();

			hangar.BottomPanel = Kit.Ui("HangarBottomPanel", form, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			Transform bottom = hangar.BottomPanel.transform;
			MenuKit.Label(bottom, "SuppliesTitle", "L0379");
			// The loop casts the index to SupplyType, so the order of supplyNames must follow that
			// enum's values from 0 upward. supplyKeys is read with the same index and must be at
			// least as long.
			string[] supplyNames = { "ExtraShield", "ExtraPropellant", "ExtraHealth", "ExtraAmmo", "Continue", "InsaneTicket" };
			string[] supplyKeys = { "L0303", "L0305", "L0307", "L0309", "L0311", "L0313" };
			for (int i = 0; i < supplyNames.Length; i++)
			{
				SupplyCheckBox box = Kit.Ui(supplyNames[i] + "Supply", bottom, typeof(Image), typeof(SupplyCheckBox)).GetComponent<SupplyCheckBox>();
				box.type = (SupplyType)i;
				box.Background = box.GetComponent<Image>();
				box.Toggle = MenuKit.Toggle(box.transform, supplyNames[i] + "Toggle", supplyKeys[i]);
				box.EnableSound = Kit.Clip("supply_on");
				box.DisableSound = Kit.Clip("supply_off");
			}
			MenuKit.Button(bottom, "HangarBack", "L0374", hangar.Close);
		}

		private static HangarGearPanel MenuGearPanel(Transform parent, GearType type, string name)
		{
			HangarGearPanel panel = Kit.Ui(name + "GearPanel", parent).AddComponent<HangarGearPanel>();
			panel.type = type;
			panel.itemNameText = Kit.Label(panel.transform, name + "GearName");
			panel.itemImageUI = Kit.Ui(name + "GearIcon", panel.transform).AddComponent<Image>();
			panel.showTitle = true;
			return panel;
		}

		private static AttributePanel MenuAttribute(Transform parent, string name, AttributePanelType type, string nameKey, string descriptionKey)
		{
			// Kit.Ui adds the CanvasGroup that BuildHangar reads, and AttributePanel is added on
			// that same object.
			AttributePanel panel = Kit.Ui(name + "Attribute", parent, typeof(CanvasGroup)).AddComponent<AttributePanel>();
			panel.AttributeType = type;
			panel.AttributeName = nameKey;
			panel.IncrementAttributeAudio = Kit.Clip("attribute_up");
			MenuKit.Label(panel.transform, name + "Name", nameKey);
			panel.ValueLabel = Kit.Label(panel.transform, name + "Price");
			// Each attribute gets five bar images, for example HealthBar0 to HealthBar4 for
			// Health.
			panel.ValueBars = new GameObject[5];
			for (int i = 0; i < 5; i++)
				panel.ValueBars[i] = Kit.Ui(name + "Bar" + i, panel.transform, typeof(Image));
			Kit.Button(panel.transform, name + "Upgrade", "+", panel.OnIncrementClick);
			// The description component shares the panel's object and holds only the description
			// key; the ? button calls it.
			AttributeDescriptionBtn description = panel.gameObject.AddComponent<AttributeDescriptionBtn>();
			description.Description = descriptionKey;
			Kit.Button(panel.transform, name + "Info", "?", description.OnClickDescription);
			return panel;
		}

		private static void BuildStore(AlroniaStore alroniaStore)
		{
			StoreMenu store = MenuFormOf<StoreMenu>("StoreMenu", "store", out Transform form);
			store.ItemList = Kit.Ui("StoreItemList", form, typeof(StoreItemList)).GetComponent<StoreItemList>();
			store.ItemList.ContentRect = Kit.Ui("StoreContent", store.ItemList.transform).transform;
			MenuKit.Button(form, "StoreBack", "L0374", store.Close);

			GearStoreItemListHandler gears = store.gameObject.AddComponent<GearStoreItemListHandler>();
			gears.NormalItemPrefab = GearItemPrefab("GearItem", typeof(StoreGearItem));
			gears.PowerUpItemPrefab = GearItemPrefab("PowerUpItem", typeof(StorePowerUpItem));
			gears.SelectItemAudio = Kit.Clip("select_item");
			gears.PurchasedItemAudio = Kit.Clip("purchased");
			gears.EquipItemAudio = Kit.Clip("equip_item");
			store.GearStoreHandler = gears;

			CrystalDatapointStoreItemListHandler crystals = store.gameObject.AddComponent<CrystalDatapointStoreItemListHandler>();
			Transform packs = Kit.Obj("CrystalPacks", store.transform).transform;
			// The four purchase packs have a price of 0 here and take their ids from the store
			// component's constants.
			alroniaStore.ItemDefinitions = new[]
			{
				CrystalPack(packs, "L0325", "L0329", 50, 0f, AlroniaStore.CRYSTAL_50_PACK_ID, StoreCrystalItemType.BUY_CRYSTALS),
				CrystalPack(packs, "L0326", "L0329", 100, 0f, AlroniaStore.CRYSTAL_100_PACK_ID, StoreCrystalItemType.BUY_CRYSTALS),
				CrystalPack(packs, "L0327", "L0329", 200, 0f, AlroniaStore.CRYSTAL_200_PACK_ID, StoreCrystalItemType.BUY_CRYSTALS),
				CrystalPack(packs, "L0328", "L0329", 500, 0f, AlroniaStore.CRYSTAL_500_PACK_ID, StoreCrystalItemType.BUY_CRYSTALS)
			};
			// The crystal handler lists three exchange packs followed by the same four purchase
			// pack instances the store component holds, so a change to one of those four shows in
			// both lists. The exchange packs give 100 for 10, 550 for 50 and 1200 for 100: 10, 11
			// and 12 per unit of price.
			crystals.ItemDefinitions = new[]
			{
				CrystalPack(packs, "L0330", "L0333", 100, 10f, "exchange_small", StoreCrystalItemType.EXCHANGE),
				CrystalPack(packs, "L0331", "L0333", 550, 50f, "exchange_medium", StoreCrystalItemType.EXCHANGE),
				CrystalPack(packs, "L0332", "L0333", 1200, 100f, "exchange_large", StoreCrystalItemType.EXCHANGE),
				alroniaStore.ItemDefinitions[0], alroniaStore.ItemDefinitions[1], alroniaStore.ItemDefinitions[2], alroniaStore.ItemDefinitions[3]
			};
			crystals.SelectItemAudio = Kit.Clip("select_item");
			GameObject item = Kit.Prefab("CrystalItem", typeof(RectTransform), typeof(Image), typeof(StoreCrystalItem));
			StoreCrystalItem crystalItem = item.GetComponent<StoreCrystalItem>();
			StoreItemParts(crystalItem);
			// Besides the shared store parts, the crystal item has separate panels for a crystal
			// price and a currency price, each with its own label.
			crystalItem.PriceInCrystalPanel = Kit.Ui("PriceInCrystalPanel", item.transform);
			crystalItem.PriceInCrystalLabel = Kit.Label(crystalItem.PriceInCrystalPanel.transform, "PriceInCrystals");
			crystalItem.PriceInCurrencyPanel = Kit.Ui("PriceInCurrencyPanel", item.transform);
			crystalItem.PriceInCurrencyLabel = Kit.Label(crystalItem.PriceInCurrencyPanel.transform, "PriceInCurrency");
			crystals.ItemPrefab = item;
			store.CrystalStoreHandler = crystals;
		}

		private static StoreCrystalItemDefinition CrystalPack(Transform parent, string nameKey, string descriptionKey, uint value, float price, string id, StoreCrystalItemType type)
		{
			// The id names the child object, is stored as the pack id and is also the icon
			// sprite's name, so each pack id needs a sprite of the same name.
			StoreCrystalItemDefinition pack = Kit.Obj(id, parent).AddComponent<StoreCrystalItemDefinition>();
			pack.Name = nameKey;
			pack.Description = descriptionKey;
			pack.Value = value;
			pack.Price = price;
			pack.SoomlaID = id;
			pack.Icon = Kit.Sprite(id);
			pack.ItemType = type;
			return pack;
		}

		private static void StoreItemParts(StoreItem item)
		{
			// The item's object must already carry an Image; both prefab builders create it with
			// Kit.Prefab including typeof(Image).
			item.Panel = item.GetComponent<Image>();
			item.NameText = Kit.Label(item.transform, "ItemName");
			item.DescriptionText = Kit.Label(item.transform, "ItemDescription");
			item.IconImage = Kit.Ui("ItemIcon", item.transform).AddComponent<Image>();
			item.NormalTextColor = MenuTextColor;
			item.NormalTitleColor = MenuTitleColor;
		}

		private static GameObject GearItemPrefab(string name, System.Type itemType)
		{
			GameObject prefab = Kit.Prefab(name, typeof(RectTransform), typeof(Image), itemType);
			// The cast requires itemType to be StoreGearItem or a subclass; the callers pass
			// StoreGearItem and StorePowerUpItem.
			StoreGearItem item = (StoreGearItem)prefab.GetComponent(itemType);
			StoreItemParts(item);
			item.ForSalePanel = Kit.Ui("ForSalePanel", prefab.transform);
			item.ValueText = Kit.Label(item.ForSalePanel.transform, "ItemPrice");
			item.SelectedPanel = Kit.Ui("SelectedPanel", prefab.transform);
			item.EquipLabel = Kit.Label(prefab.transform, "EquipLabel");
			item.ForSaleTextColor = MenuForSaleColor;
			// Only the power-up variant gets the extra icon.
			if (item is StorePowerUpItem powerUp)
				powerUp.PowerUpIcon = Kit.Ui("PowerUpIcon", prefab.transform).AddComponent<Image>();
			return prefab;
		}

		private static void BuildRanking()
		{
			RankingMenu ranking = MenuFormOf<RankingMenu>("RankingMenu", "ranking", out Transform form);
			MenuKit.Label(form, "RankingTitle", "L0369");
			RadioGroup tabs = Kit.Ui("RankingTabs", form).AddComponent<RadioGroup>();
			tabs.Toggles = new[] { MenuKit.Toggle(tabs.transform, "FriendsTab", "L0381"), MenuKit.Toggle(tabs.transform, "GlobalTab", "L0382") };
			// Each tab's listener ignores the on/off value and passes a fixed ranking id. So it
			// reports the same id both when its toggle turns on and when it turns off.
			tabs.Toggles[0].onValueChanged.AddListener(on => tabs.OnToggleValueChange(RankingProfileList.FRIENDS_RANKING_ID));
			tabs.Toggles[1].onValueChanged.AddListener(on => tabs.OnToggleValueChange(RankingProfileList.GLOBAL_RANKING_ID));
			ranking.ToggleButtons = tabs;
			// The tab labels are read from child 0 of each toggle, which relies on MenuKit.Toggle
			// putting its Text there.
			ranking.LabelFriends = tabs.Toggles[0].transform.GetChild(0).GetComponent<Text>();
			ranking.LabelGlobal = tabs.Toggles[1].transform.GetChild(0).GetComponent<Text>();
			ranking.InviteFriendsButton = MenuKit.Button(form, "InviteFriends", "L0383", ranking.InviteFriend);
			ranking.LabelSocialNetworkNoConnection = MenuKit.Label(form, "NoConnectionLabel", "L0384");
			ranking.ClickOptionAudio = Kit.Clip("click_option");

			RankingProfileList list = Kit.Ui("RankingList", form).AddComponent<RankingProfileList>();
			list.ContentRect = Kit.Ui("RankingContent", list.transform).transform;
			list.LoadingIndicator = Kit.Ui("RankingLoading", list.transform);
			list.LabelError = Kit.Label(list.transform, "RankingError");
			// The error label starts hidden; the loading indicator is left active.
			list.LabelError.gameObject.SetActive(false);
			GameObject row = Kit.Prefab("RankingRow", typeof(RectTransform), typeof(RankingProfile));
			RankingProfile profile = row.GetComponent<RankingProfile>();
			profile.NameText = Kit.Label(row.transform, "RowName");
			profile.PositionText = Kit.Label(row.transform, "RowPosition");
			profile.DatapointsText = Kit.Label(row.transform, "RowDatapoints");
			profile.DistanceText = Kit.Label(row.transform, "RowDistance");
			// The row's ship is a UI object, so its gear slots use the UI sorting layer instead of
			// Default.
			GameObject rowShip = Kit.Ui("RowShip", row.transform);
			MenuGearSlots(rowShip, "UI");
			profile.ShipObject = (RectTransform)rowShip.transform;
			profile.WeaponSupplyImage = Kit.Ui("RowWeaponSupply", row.transform).AddComponent<Image>();
			profile.ArmorSupplyImage = Kit.Ui("RowArmorSupply", row.transform).AddComponent<Image>();
			profile.ContinueSupplyImage = Kit.Ui("RowContinueSupply", row.transform).AddComponent<Image>();
			profile.ShieldSupplyImage = Kit.Ui("RowShieldSupply", row.transform).AddComponent<Image>();
			profile.InsanitySupplyImage = Kit.Ui("RowInsanitySupply", row.transform).AddComponent<Image>();
			profile.PropellentSupplyImage = Kit.Ui("RowPropellantSupply", row.transform).AddComponent<Image>();
			profile.SelectedPanel = Kit.Ui("RowSelected", row.transform);
			list.ItemPrefab = row;
			ranking.ItemList = list;
			MenuKit.Button(form, "RankingBack", "L0374", ranking.Close);

			ProfileMenu profileMenu = MenuFormOf<ProfileMenu>("ProfileMenu", "profile", out Transform profileForm);
			MenuKit.Label(profileForm, "ProfileTitle", "L0372");
			profileMenu.NameLabel = Kit.Label(profileForm, "ProfileName");
			MenuKit.Label(profileForm, "ProfileBestScore", "L0385");
			profileMenu.DatapointsLabel = Kit.Label(profileForm, "ProfileDatapoints");
			profileMenu.ShipPlayer = Kit.Ui("ProfileShip", profileForm);
			MenuGearSlots(profileMenu.ShipPlayer, "UI");
			MenuKit.Button(profileForm, "ProfileBack", "L0374", profileMenu.Close);
		}

		private static SettingsMenu BuildSettings()
		{
			SettingsMenu settings = MenuFormOf<SettingsMenu>("SettingsMenu", "settings", out Transform form);
			// The Close state's event is named ForceClose, while the back button calls the Close
			// method.
			settings.Animator = Kit.Animator(settings.gameObject, new RuntimeAnimatorController().State("Open").State("Close", "ForceClose", 0.3f));
			settings.enterButtonAudio = Kit.Clip("enter_button");
			MenuKit.Label(form, "SettingsTitle", "L0371");
			MenuKit.Label(form, "SoundLabel", "L0386");
			settings.SoundSlider = Kit.Ui("SoundSlider", form).AddComponent<Slider>();
			// Slider and toggle listeners drop the new value and call a handler that takes no
			// arguments, so the value itself is not passed on.
			settings.SoundSlider.onValueChanged.AddListener(v => settings.OnSoundValueChange());
			MenuKit.Label(form, "MusicLabel", "L0387");
			settings.MusicSlider = Kit.Ui("MusicSlider", form).AddComponent<Slider>();
			settings.MusicSlider.onValueChanged.AddListener(v => settings.OnMusicValueChange());
			settings.ForceFeedbackToggle = MenuKit.Toggle(form, "VibrationToggle", "L0388");
			settings.ForceFeedbackToggle.onValueChanged.AddListener(on => settings.OnForceFeedbackValueChange());
			settings.ShipMiniHUDToggle = MenuKit.Toggle(form, "MiniHudToggle", "L0389");
			settings.ShipMiniHUDToggle.onValueChanged.AddListener(on => settings.OnShipHUDValueChange());

			MenuKit.Label(form, "LanguageLabel", "L0390");
			RadioGroup languages = Kit.Ui("Languages", form).AddComponent<RadioGroup>();
			string[] names = { "Portuguese", "English", "Spanish", "French" };
			string[] keys = { "L0392", "L0393", "L0394", "L0395" };
			languages.Toggles = new Toggle[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				// The index is copied into id because a for loop has one i shared by every lambda.
				// Without the copy, each toggle would report 4, the value i holds after the loop.
				int id = i;
				languages.Toggles[i] = MenuKit.Toggle(languages.transform, names[i] + "Toggle", keys[i]);
				languages.Toggles[i].onValueChanged.AddListener(on => languages.OnToggleValueChange(id));
			}
			settings.LanguagesRadio = languages;

			settings.ChangeNicknameObject = MenuKit.Button(form, "ChangeNickname", "L0391", settings.OnChangeNicknameClick).gameObject;
			// This button is made with no click action and wired afterwards to
			// SocialConnectButton, whose label is taken from child 0 of the button.
			Button facebook = Kit.Button(form, "FacebookButton", "", null);
			SocialConnectButton social = facebook.gameObject.AddComponent<SocialConnectButton>();
			social.SocialKind = AuthenticatorKind.FACEBOOK;
			social.ConnectedText = "L0396";
			social.ConnectedColor = new Color(0f, 1f, 1f, 1f);
			social.ToConnectText = "L0397";
			social.ToConnectColor = Color.white;
			social.label = facebook.transform.GetChild(0).GetComponent<Text>();
			facebook.onClick.AddListener(social.OnButtonClick);
			MenuKit.Button(form, "SettingsBack", "L0374", settings.Close);
			return settings;
		}

		private static CreditsModal BuildCredits()
		{
			CreditsModal credits = MenuFormOf<CreditsModal>("CreditsModal", "credits", out Transform form);
			// The Close state carries an event named Close, while the back button calls
			// StartClose.
			credits.BackgroundAnimator = Kit.Animator(credits.gameObject, new RuntimeAnimatorController().State("Open").State("Close", "Close", 0.3f));
			credits.enterButtonAudio = Kit.Clip("enter_button");
			credits.ScrollCredits = Kit.Ui("CreditsScroll", form).AddComponent<ScrollRect>();
			MenuKit.Label(credits.ScrollCredits.transform, "CreditsText", "L0401");
			MenuKit.Button(form, "CreditsBack", "L0374", credits.StartClose);
			return credits;
		}

		private static void BuildRegisterName()
		{
			RegisterNameModal modal = MenuFormOf<RegisterNameModal>("RegisterNameModal", "register_name", out Transform form);
			// HideMainMenu is turned off here, and for no other form in this scene.
			modal.HideMainMenu = false;
			MenuKit.Label(form, "RegisterNameTitle", "L0398");
			MenuKit.Label(form, "NicknameLabel", "L0399");
			modal.NameInput = Kit.Ui("NicknameInput", form).AddComponent<InputField>();
			modal.ErrorLabel = Kit.Label(form, "NicknameError");
			modal.BtnConfirm = MenuKit.Button(form, "NicknameConfirm", "L0400", modal.OnButtonConfirmClick);
			modal.LoadingIndicator = Kit.Ui("NicknameLoading", form);
		}
	}
}
