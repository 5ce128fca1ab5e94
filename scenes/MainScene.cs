/*
 * Assembles a level scene in code: a level manager, a camera that carries a trigger box and the UI
 * canvas, and the player. It then builds the background, HUD, feedback, event window, pause,
 * revive and death menus, a pool, the best-distance lines, the chunk loader and the panels. The
 * camera comes first because the canvas scale is taken from its width, and the static Canvas is
 * set before the sub-builders run. The player's movement component is read once after BuildPlayer
 * and passed to the background and the event window. The HUD builder returns its data-point and
 * distance readouts in a HudParts so the death menu is given the same instances. Most windows are
 * built while active and switched off at the end of their builder.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.DeathMenu;
using Assets.Scripts.GUI.Event;
using Assets.Scripts.GUI.HUD;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.CameraPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// main_scene: a level. The UI canvas is a child of the camera, scaled so that one canvas unit is one
		/// screen pixel from the centre (the pause slider maps touches through Camera.main). The lines of best
		/// distances and the collect effects sit on world-space canvases.
		/// </summary>
		static partial void BuildMainScene()
		{
			// The defeat clip is loaded with a second argument of 4f, unlike the one-argument clip
			// loads elsewhere in this file.
			LevelManager level = Kit.Obj("LevelManager").AddComponent<LevelManager>();
			level.DefeatMusic = Kit.Clip("DefeatMusic", 4f);

			// The camera object starts with a Rigidbody2D. It then gets its Camera, a trigger
			// BoxCollider2D and PlayerCamera, and PlayerCamera is handed both the Camera and the
			// box, so those two must exist before it is wired.
			GameObject cameraObject = Kit.Obj("MainCamera", null, typeof(Rigidbody2D));
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera>();
			BoxCollider2D cameraBox = cameraObject.AddComponent<BoxCollider2D>();
			cameraBox.isTrigger = true;
			PlayerCamera playerCamera = cameraObject.AddComponent<PlayerCamera>();
			playerCamera.cameraGO = camera;
			playerCamera.cameraBox = cameraBox;

			Transform canvas = Kit.Ui("Canvas", cameraObject.transform).transform;
			// The scale is world units per screen pixel. For example, a camera 22 units wide on a
			// screen 1080 pixels wide gives 22 / 1080 ≈ 0.0204, so a canvas element at x = 540
			// lands on the right edge of the screen. Screen.width is read once here, so the scale
			// does not follow a later change of resolution.
			float unitsPerPixel = playerCamera.CameraWidthInUnits / (float)Screen.width;
			canvas.localScale = new Vector3(unitsPerPixel, unitsPerPixel, 1f);
			// The static Canvas is set here, before the builders below; they also receive the same
			// transform as an argument.
			Canvas = canvas;

			// BuildPlayer has to run before PlayerObject is read on the next line. The movement
			// component found there is shared by the background, the clouds and the event window.
			BuildPlayer();
			PlayerMovement movement = PlayerObject.GetComponent<PlayerMovement>();
			// The camera is pointed at the player only after the player exists, although the
			// camera itself was built earlier because the canvas scale depends on it.
			playerCamera.playerTransform = PlayerObject.transform;

			BuildBackground(cameraObject.transform, movement);
			// BuildHud must run before BuildDeathMenu, because the death menu takes its data-point
			// and distance readouts from the returned HudParts.
			HudParts hud = BuildHud(canvas);
			BuildFeedback(canvas);
			BuildEventGui(canvas, movement);
			BuildPauseMenu(canvas);
			BuildRevive(canvas);
			BuildDeathMenu(canvas, hud);

			Kit.Obj("Tutorial", null, typeof(TutorialController));
			Kit.Obj("ObjectPool").AddComponent<ObjectPool>().MaxPoolSize = 30;

			// The distance line is a prefab template holding a line image and two labels. The
			// render component receives it as LinePrefab, along with the five colours in
			// ColorList, and the loader is pointed at that same render component.
			GameObject line = Kit.Prefab("DistanceLine", typeof(RectTransform), typeof(HighestDistanceLine));
			HighestDistanceLine lineParts = line.GetComponent<HighestDistanceLine>();
			lineParts.LineImage = Kit.Ui("Line", line.transform).AddComponent<Image>();
			lineParts.LineText = Kit.Label(line.transform, "Name");
			lineParts.LineDistance = Kit.Label(line.transform, "Distance");
			GameObject lines = Kit.Ui("DistanceLines");
			HighestDistanceLineRender render = lines.AddComponent<HighestDistanceLineRender>();
			render.LinePrefab = line;
			render.ColorList = new[] { new Color(0f, 1f, 1f), new Color(1f, 0f, 1f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(1f, 0.5f, 0f) };
			lines.AddComponent<HighestDistanceLineLoader>().lineRender = render;

			BuildChunkLoader();
			BuildPanels(canvas);
		}

		/// <summary>
		/// Carries the two HUD readouts that BuildHud creates so that BuildDeathMenu can be given
		/// the same instances; it has no behaviour of its own.
		/// </summary>
		private class HudParts
		{
			public DataPointsHUD DataPoints;
			public DistanceHUD Distance;
		}

		/// <summary>
		/// Creates count image objects under parent, each named name followed by its index. So
		/// Bars(x, "HealthBar", 7) yields HealthBar0 through HealthBar6 in array order, and a count
		/// of zero returns an empty array.
		/// </summary>
		private static GameObject[] Bars(Transform parent, string name, int count)
		{
			GameObject[] bars = new GameObject[count];
			for (int i = 0; i < count; i++)
				bars[i] = Kit.Ui(name + i, parent, typeof(Image));
			return bars;
		}

		/// <summary>
		/// Loads count sprites named name plus index, starting at 0. Sprites("PropellantCharge", 5)
		/// asks for PropellantCharge0 to PropellantCharge4 and stores them in that order.
		/// </summary>
		private static Sprite[] Sprites(string name, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
				sprites[i] = Kit.Sprite(name + i);
			return sprites;
		}

		/// <summary>The background quad follows the camera and scrolls its texture; clouds drift over it.</summary>
		private static void BuildBackground(Transform camera, PlayerMovement movement)
		{
			GameObject background = Kit.Obj("Background", camera, typeof(MeshRenderer));
			// The quad is 22 units wide and keeps the screen's aspect ratio: on 1080 x 1920 it
			// becomes 22 x 39.1. Multiplying by 22f first makes the expression a float, so the
			// height-over-width ratio is not cut short by integer division.
			background.transform.localScale = new Vector3(22f, 22f * Screen.height / Screen.width, 1f);
			BackgroundControl control = background.AddComponent<BackgroundControl>();
			control.PlayerMovement = movement;
			control.backgroundRenderer = background.GetComponent<MeshRenderer>();
			// The base scroll speed is 0.01, and the two star layers are given bonuses of 0.01 and
			// 0.02 over it.
			control.scrollSpeed = 0.01f;
			control.layerA = Kit.Obj("StarsA", background.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			control.layerASpeedBonus = 0.01f;
			control.layerB = Kit.Obj("StarsB", background.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			control.layerBSpeedBonus = 0.02f;
			// colorPositions holds one entry fewer than colors: three positions against four
			// colours.
			control.colorPositions = new[] { 0.25f, 0.5f, 0.75f };
			control.colors = new[] { BackgroundColorEnum.YELLOW, BackgroundColorEnum.PURPLE, BackgroundColorEnum.PINK, BackgroundColorEnum.GREEN };
			control.ProcessParallax = true;

			GameObject clouds = Kit.Obj("Clouds", camera);
			CloudControl cloudControl = clouds.AddComponent<CloudControl>();
			cloudControl.PlayerMovement = movement;
			// Two clouds are made, and only the second is moved, to (5, 10) relative to the Clouds
			// object.
			cloudControl.clouds = new[] { Kit.Obj("Cloud0", clouds.transform).transform, Kit.Obj("Cloud1", clouds.transform).transform };
			cloudControl.clouds[1].localPosition = new Vector2(5f, 10f);
			cloudControl.scrollSpeed = 0.02f;
			cloudControl.horizontalScrollFactor = 0.5f;
			// The background control keeps a reference to the cloud control; both were given the
			// same movement component above.
			control.cloudControl = cloudControl;
		}

		/// <summary>The HUD (tag HUD): health, shield and their bars, propellant, shots, data points, distance, supplies, pause.</summary>
		private static HudParts BuildHud(Transform canvas)
		{
			GameObject hud = Kit.Ui("HUD", canvas);
			hud.tag = "HUD";
			// With the pixel scale set on the canvas, the HUD sits 560 pixels above the centre of
			// the screen.
			hud.transform.localPosition = new Vector2(0f, 560f);

			hud.AddComponent<HealthHUD>().healthText = Kit.Label(hud.transform, "Health");
			hud.AddComponent<ShieldHUD>().shieldText = Kit.Label(hud.transform, "Shield");
			GameObject healthBars = Kit.Ui("HealthBars", hud.transform);
			// Health and shield each get seven bar images, named HealthBar0 to HealthBar6 and
			// ShieldBar0 to ShieldBar6.
			healthBars.AddComponent<HealthBarHUD>().Bars = Bars(healthBars.transform, "HealthBar", 7);
			GameObject shieldBars = Kit.Ui("ShieldBars", hud.transform);
			shieldBars.AddComponent<ShieldBarHUD>().Bars = Bars(shieldBars.transform, "ShieldBar", 7);

			PropellantHUD propellant = Kit.Ui("Propellant", hud.transform).AddComponent<PropellantHUD>();
			propellant.propellant_desactive = Kit.Sprite("PropellantOff");
			propellant.unique_charge_propellant_sprite = Kit.Sprite("PropellantSingle");
			propellant.propellantSpriteSheet = Sprites("PropellantCharge", 5);
			// Six slot images, PropellantSlot0 to PropellantSlot5, are made under the propellant
			// object; PropellantCharging is a separate child beside them.
			propellant.propellantImages = new Image[6];
			for (int i = 0; i < 6; i++)
				propellant.propellantImages[i] = Kit.Ui("PropellantSlot" + i, propellant.transform).AddComponent<Image>();
			propellant.propellantChargingGO = Kit.Ui("PropellantCharging", propellant.transform);

			ShotsHUD shots = hud.AddComponent<ShotsHUD>();
			GameObject shotsBar = Kit.Ui("Shots", hud.transform);
			// The CanvasGroup sits on the Shots child, while ShotsHUD sits on the HUD object. The
			// six pulse images are children of Shots, so the group's settings apply to all of
			// them.
			shots.HudCanvasGroup = shotsBar.AddComponent<CanvasGroup>();
			shots.BarActivedColor = Color.white;
			shots.BarDesactivedColor = new Color(0.5f, 0.5f, 0.5f);
			shots.PulsesBar = new Image[6];
			for (int i = 0; i < 6; i++)
				shots.PulsesBar[i] = Kit.Ui("Shot" + i, shotsBar.transform).AddComponent<Image>();

			HudParts parts = new HudParts();
			GameObject dataPoints = Kit.Ui("DataPoints", hud.transform);
			// The title label is given a text key through MenuKit, while the value label is made
			// by Kit.Label without one.
			MenuKit.Label(dataPoints.transform, "DataPointsTitle", "L0414");
			parts.DataPoints = dataPoints.AddComponent<DataPointsHUD>();
			parts.DataPoints.dataPointsValueText = Kit.Label(dataPoints.transform, "DataPointsValue");
			parts.DataPoints.HudGameObject = dataPoints;
			GameObject distance = Kit.Ui("Distance", hud.transform);
			parts.Distance = distance.AddComponent<DistanceHUD>();
			parts.Distance.ValueLabel = Kit.Label(distance.transform, "DistanceValue");
			parts.Distance.DistanceHUDGameObject = distance;

			SuppliesHUD supplies = hud.AddComponent<SuppliesHUD>();
			GameObject supplyBase = Kit.Ui("Supplies", hud.transform);
			supplies.SupplyBase = supplyBase.transform;
			GameObject supplyItem = Kit.Ui("SupplyItem", supplyBase.transform, typeof(Image));
			// The supply item is a template. SuppliesHUD receives its transform as
			// SupplyItemReference, and the item is deactivated so the template itself is not
			// shown.
			supplyItem.SetActive(false);
			supplies.SupplyItemReference = supplyItem.transform;
			// The animator controller is built with a single ShowActive state and attached to the
			// supply base.
			supplies.Animator = Kit.Animator(supplyBase, new RuntimeAnimatorController().State("ShowActive"));

			// The lambda looks up PauseMenuManager.Instance only when clicked, not while building,
			// so the manager created later in BuildPauseMenu is the one it reaches.
			Kit.Button(hud.transform, "PauseButton", "II", () => PauseMenuManager.Instance.PauseGame());
			return parts;
		}

		/// <summary>Toasts, the countdown, power-up timers and the collect pop-ups.</summary>
		private static void BuildFeedback(Transform canvas)
		{
			GameObject message = Kit.Prefab("Message", typeof(RectTransform), typeof(Text), typeof(UIMessage));
			// The message prefab's Animator is fetched rather than added. Its controller gets a
			// Show state and a Hide state that carries the SelfDestroy event with 0.5f.
			message.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().State("Show").State("Hide", "SelfDestroy", 0.5f);
			// MessageCollector is handed the UIMessage component of the prefab, not the prefab
			// object.
			MessageCollector messages = Kit.Ui("Messages", canvas).AddComponent<MessageCollector>();
			messages.messagePrefab = message.GetComponent<UIMessage>();
			messages.defaultColor = Color.white;
			messages.OnShowMessageSound = Kit.Clip("MessageSound");

			GameObject countdownObject = Kit.Ui("Countdown", canvas);
			CountdownFeedback countdown = countdownObject.AddComponent<CountdownFeedback>();
			countdown.LabelGO = Kit.Ui("CountdownLabel", countdownObject.transform);
			countdown.LabelText = countdown.LabelGO.AddComponent<Text>();
			countdown.LabelAnimator = Kit.Animator(countdown.LabelGO, new RuntimeAnimatorController().State("Change").State("Stop"), true);

			GameObject timer = Kit.Prefab("TimeLeft", typeof(RectTransform), typeof(UITimeLeft));
			Kit.Ui("PowerUpTimers", canvas).AddComponent<PowerUpTimeLeftDisplay>().prefab = timer.GetComponent<UITimeLeft>();

			// The collect effect prefab carries SingleAnimationInstance beside CollectableEffect,
			// and its only animator state, Entry, carries a DestroyYourself event.
			GameObject effect = Kit.Prefab("CollectEffect", typeof(RectTransform), typeof(CollectableEffect), typeof(SingleAnimationInstance));
			Kit.Animator(effect, new RuntimeAnimatorController().State("Entry", "DestroyYourself", 1f));
			CollectableEffect parts = effect.GetComponent<CollectableEffect>();
			parts.text = Kit.Label(effect.transform, "EffectText");
			parts.image = Kit.Ui("EffectImage", effect.transform).AddComponent<Image>();
			// The effect manager sits on its own UI object with no parent rather than under the
			// canvas, and it is handed the prefab's transform.
			Kit.Ui("CollectEffects").AddComponent<CollectableFeedbackEffectManager>().EffectPrefab = effect.transform;
		}

		/// <summary>
		/// EventGUI (tag EventGUI): the event window, whose option buttons choose; the chosen mark's animator
		/// ends the choice on entering (EventSelectOptEffectEndState); then the result panel.
		/// </summary>
		private static void BuildEventGui(Transform canvas, PlayerMovement movement)
		{
			GameObject root = Kit.Ui("EventGUI", canvas);
			root.tag = "EventGUI";
			EventGUI gui = root.AddComponent<EventGUI>();
			gui.playerMovement = movement;

			GameObject inner = Kit.Ui("EventWindow", root.transform);
			gui.innerGameObject = inner;
			// The base animator goes on the window with a single Hide state.
			gui.eventGuiBaseAnimator = Kit.Animator(inner, new RuntimeAnimatorController().State("Hide"));
			gui.eventTitle = Kit.Label(inner.transform, "EventTitle");
			gui.eventDescription = Kit.Label(inner.transform, "EventDescription");
			gui.playerPos = Kit.Ui("EventShipPoint", inner.transform).GetComponent<RectTransform>();
			// The ship point sits 400 pixels below the window centre, under the two options at y =
			// 300.
			gui.playerPos.localPosition = new Vector2(0f, -400f);

			// Each option button starts with empty text and calls OptionASelected or
			// OptionBSelected on click. Its Text child is found with GetComponentInChildren so
			// that EventGUI holds a handle to the button's text.
			gui.optionACanvas = Kit.Button(inner.transform, "OptionA", "", gui.OptionASelected).GetComponent<RectTransform>();
			gui.optionACanvas.localPosition = new Vector2(-200f, 300f);
			gui.eventOptionA = gui.optionACanvas.GetComponentInChildren<Text>();
			gui.optionBCanvas = Kit.Button(inner.transform, "OptionB", "", gui.OptionBSelected).GetComponent<RectTransform>();
			gui.optionBCanvas.localPosition = new Vector2(200f, 300f);
			gui.eventOptionB = gui.optionBCanvas.GetComponentInChildren<Text>();
			gui.optionASight = Kit.Ui("OptionASight", inner.transform).GetComponent<RectTransform>();
			// The sights copy the option positions, so these lines must stay after the positions
			// are set on the option buttons. To move an option, change only its own localPosition.
			gui.optionASight.localPosition = gui.optionACanvas.localPosition;
			gui.optionBSight = Kit.Ui("OptionBSight", inner.transform).GetComponent<RectTransform>();
			gui.optionBSight.localPosition = gui.optionBCanvas.localPosition;
			GameObject chosen = Kit.Ui("OptionChosen", inner.transform);
			// The chosen mark's Entry state is given an EventSelectOptEffectEndState object
			// instead of an event name.
			Kit.Animator(chosen, new RuntimeAnimatorController().State("Entry", new EventSelectOptEffectEndState()));
			gui.optionSelectedAnimObject = chosen.GetComponent<RectTransform>();
			// The mark and then the window are switched off only after all their children are in
			// place.
			chosen.SetActive(false);
			inner.SetActive(false);

			GameObject resultObject = Kit.Ui("EventResult", root.transform);
			EventResultPanel result = resultObject.AddComponent<EventResultPanel>();
			result.DescriptionText = Kit.Label(resultObject.transform, "EventResultText");
			GameObject effects = Kit.Ui("EventEffects", resultObject.transform);
			// The effect item is a template under EventEffects, kept by the panel as
			// ResultEffectItemPrefab and hidden below.
			GameObject item = Kit.Ui("EventEffect", effects.transform);
			result.ResultEffectItemPrefab = item.AddComponent<EventResultPanel_EffectItem>();
			result.ResultEffectItemPrefab.effectIcon = Kit.Ui("EffectIcon", item.transform).AddComponent<Image>();
			result.ResultEffectItemPrefab.effectText = Kit.Label(item.transform, "EffectText");
			item.SetActive(false);
			// Each list has five entries. The sprites are EffectPlus0 to EffectPlus4 and
			// EffectMinus0 to EffectMinus4.
			result.EffectPlusTexts = new[] { "L0352", "L0353", "L0354", "L0355", "L0356" };
			result.EffectMinusTexts = new[] { "L0357", "L0358", "L0359", "L0360", "L0361" };
			result.SpritePlus = Sprites("EffectPlus", 5);
			result.SpriteMinus = Sprites("EffectMinus", 5);
			result.ColorPlus = new Color(0f, 1f, 0f);
			result.ColorMinus = new Color(1f, 0f, 0f);
			// The continue button closes the result panel through result.Close. The panel is then
			// hidden and only afterwards linked to the GUI.
			MenuKit.Button(resultObject.transform, "EventContinue", "L0415", result.Close);
			resultObject.SetActive(false);
			gui.resultPanel = result;
		}

		/// <summary>
		/// PauseMenuManager in debug mode (its button opens the debug window), the menu with the equipped gears
		/// and the exit slider; the hide clip ends with MenuFacade.Resume.
		/// </summary>
		private static void BuildPauseMenu(Transform canvas)
		{
			GameObject root = Kit.Ui("Pause", canvas);
			PauseMenuManager manager = root.AddComponent<PauseMenuManager>();
			manager.debugMode = true;

			// MenuFacade goes on the menu object itself because the animator attached below sits
			// on the same object. Unity delivers animation events to components on the animator's
			// GameObject.
			GameObject menu = Kit.Ui("PauseMenu", root.transform, typeof(MenuFacade));
			manager.menu = menu.GetComponent<RectTransform>();
			Kit.Animator(menu, new RuntimeAnimatorController().State("hideMenu", "Resume", 0.3f), true);
			MenuKit.Label(menu.transform, "PauseTitle", "L0407");
			MenuKit.Button(menu.transform, "Resume", "L0408", manager.ResumeGame);
			MenuKit.Button(menu.transform, "Exit", "L0409", manager.ExitGame);
			// The debug button is hidden at build time, and its RectTransform is stored on the
			// manager as debugModeButton.
			Button debug = Kit.Button(menu.transform, "DebugButton", "Debug", manager.DebugModeGame);
			manager.debugModeButton = debug.GetComponent<RectTransform>();
			debug.gameObject.SetActive(false);

			// The panels are filled in the order power-up, stats, weapon, and manager.Gears[i]
			// matches types[i]. Each panel is named Gear plus the enum name, for example
			// GearPOWERUP.
			GearType[] types = { GearType.POWERUP, GearType.STATS, GearType.WEAPON };
			manager.Gears = new HangarGearPanel[types.Length];
			for (int i = 0; i < types.Length; i++)
			{
				HangarGearPanel gear = Kit.Ui("Gear" + types[i], menu.transform).AddComponent<HangarGearPanel>();
				gear.type = types[i];
				gear.itemNameText = Kit.Label(gear.transform, "GearName");
				gear.itemImageUI = Kit.Ui("GearIcon", gear.transform).AddComponent<Image>();
				gear.showTitle = true;
				manager.Gears[i] = gear;
			}

			GameObject area = Kit.Ui("ExitSlider", menu.transform);
			// The slider area sits 400 pixels below the menu centre and measures 100 by 200. The
			// knob is its child and carries the image, with four frames from ExitSliderFrame0 to
			// ExitSliderFrame3.
			area.transform.localPosition = new Vector2(0f, -400f);
			((RectTransform)area.transform).sizeDelta = new Vector2(100f, 200f);
			SliderController slider = area.AddComponent<SliderController>();
			slider.sliderArea = (RectTransform)area.transform;
			GameObject knob = Kit.Ui("ExitSliderButton", area.transform);
			slider.sliderButton = (RectTransform)knob.transform;
			slider.sliderImage = knob.AddComponent<Image>();
			slider.frames = Sprites("ExitSliderFrame", 4);
			// The whole menu, including the already hidden debug button, is turned off once built.
			menu.SetActive(false);
		}

		/// <summary>The revive prompt: crystals, a rewarded ad, or give up; the hide clip ends with CloseModal.</summary>
		private static void BuildRevive(Transform canvas)
		{
			GameObject root = Kit.Ui("Revive", canvas);
			ReviveWithCrystals revive = root.AddComponent<ReviveWithCrystals>();
			// The animator sits on the root beside ReviveWithCrystals, so the CloseModal event at
			// the end of Hide reaches that component.
			revive.PopupAnimator = Kit.Animator(root, new RuntimeAnimatorController().State("Show").State("Hide", "CloseModal", 0.3f), true);
			GameObject window = Kit.Ui("ReviveWindow", root.transform);
			revive.ModalTop = window;
			MenuKit.Label(window.transform, "ReviveTitle", "L0410");
			revive.CostText = Kit.Label(window.transform, "ReviveCost");
			// Each choice button also gets a CanvasGroup, and the revive component keeps the
			// groups rather than the buttons.
			revive.BtnWithCrystal = MenuKit.Button(window.transform, "ReviveCrystals", "L0411", revive.OnButtonReviveClick).gameObject.AddComponent<CanvasGroup>();
			revive.BtnWithAds = MenuKit.Button(window.transform, "ReviveAd", "L0412", revive.OnButtonReviveWatchingAds).gameObject.AddComponent<CanvasGroup>();
			revive.BtnNo = MenuKit.Button(window.transform, "ReviveNo", "L0413", revive.OnButtonCancelClick).gameObject.AddComponent<CanvasGroup>();
			// Only the window is hidden; the root with the revive component and its animator stays
			// active.
			window.SetActive(false);
		}

		/// <summary>The death menu: points, record, restart (confirmed in a modal), menu, hangar, share.</summary>
		private static void BuildDeathMenu(Transform canvas, HudParts hud)
		{
			GameObject root = Kit.Ui("Death", canvas);
			DeathMenu death = root.AddComponent<DeathMenu>();
			// These are the same HUD instances built in BuildHud, passed through HudParts.
			death.dataPointsHUD = hud.DataPoints;
			death.distanceHUD = hud.Distance;
			death.OnNewRecordSound = Kit.Clip("NewRecordSound");
			death.OnNoRecordSound = Kit.Clip("NoRecordSound");

			GameObject window = Kit.Ui("DeathWindow", root.transform);
			death.MenuFormGO = window;
			GameObject panel = Kit.Ui("DeathPoints", window.transform);
			death.DataPointsPanel = panel.AddComponent<DataPointsAnimatedPanel>();
			// The points panel gets an animator with one Enter state and a
			// DataPointsAnimatedDisplay that writes to DeathPointsValue with StartLoaded set.
			death.DataPointsPanel.animator = Kit.Animator(panel, new RuntimeAnimatorController().State("Enter"), true);
			DataPointsAnimatedDisplay points = panel.AddComponent<DataPointsAnimatedDisplay>();
			points.Text = Kit.Label(panel.transform, "DeathPointsValue");
			points.StartLoaded = true;
			// The death menu stores the label's GameObject, not its Text.
			death.HighestScoreLabel = MenuKit.Label(window.transform, "NewRecord", "L0402").gameObject;

			Button restart = MenuKit.Button(window.transform, "Restart", "L0403", death.RestartButtonClick);
			Button toMenu = MenuKit.Button(window.transform, "BackToMenu", "L0404", death.BackToMenuButtonClick);
			Button toHangar = MenuKit.Button(window.transform, "BackToHangar", "L0368", death.BackToHangarButtonClick);
			// The share button is stored on the death menu but is not among the buttons the
			// restart modal is given to disable.
			death.ShareScoreButton = MenuKit.Button(window.transform, "Share", "L0405", death.ShareScore);

			GameObject modal = Kit.Ui("RestartModal", window.transform);
			death.RestartModal = modal.AddComponent<RestartModal>();
			// The modal is given the restart, menu and hangar buttons to disable. Its confirm
			// button calls the same RestartButtonClick as the first restart button.
			death.RestartModal.BtnsToDisable = new[] { restart.gameObject, toMenu.gameObject, toHangar.gameObject };
			MenuKit.Label(modal.transform, "RestartHint", "L0406");
			MenuKit.Button(modal.transform, "RestartConfirm", "L0403", death.RestartButtonClick);
			modal.SetActive(false);
			// The modal is a child of the window, so hiding the window hides it too; both start
			// switched off.
			window.SetActive(false);
		}
	}
}
