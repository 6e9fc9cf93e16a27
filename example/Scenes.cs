// The game's scenes, built in code as the engine would load them from their scene files: objects,
// components, inspector values and references. Art, sound and skins are blank placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Maps each scene name to the method that builds it; Program boots "Splash_scene" by this name
	/// unless the command line names another.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash_scene", Splash);
		Engine.RegisterScene("MainMenu_scene", MainMenu);
		Engine.RegisterScene("Game_scene", Game);
		Engine.RegisterScene("BoardForge_scene", BoardForge);
		Engine.RegisterScene("ShakeTile_scene", ShakeTile);
		Engine.RegisterScene("iTweenSample_scene", ITweenSample);
	}

	/// <summary>
	/// Makes a new GameObject with the given name and returns the one component of type T added to
	/// it.
	/// </summary>
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Position goes through OTSprite.position, which keeps the transform's z; the tag is set only
	/// when one is given.
	/// </summary>
	static OTSprite Sprite(string name, float x = 0, float y = 0, string tag = null)
	{
		OTSprite s = Add<OTSprite>(name);
		s.position = new Vector2(x, y);
		if (tag != null) s.tag = tag;
		return s;
	}

	static GUIText Text(string name) { return Add<GUIText>(name); }

	static void Camera()
	{
		GameObject cam = new GameObject("Main Camera");
		// This is the tag Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	static void Splash()
	{
		Camera();
		OTSprite logo = Sprite("tsglogo");
		// The logo starts fully transparent and is handed to the splash component.
		logo.alpha = 0;
		Add<BRARIMEXScreen>("BRARIMEXScreen").tsglogo = logo;
	}

	static void MainMenu()
	{
		Camera();
		GameObject menuObject = new GameObject("MainMenu");
		AudioSource music = menuObject.AddComponent<AudioSource>();
		// The menu music starts as the scene is built, so Describe shows the object as "(music
		// playing)".
		music.Play();
		global::MainMenu mm = menuObject.AddComponent<global::MainMenu>();

		GameObject view = new GameObject("View");
		view.AddComponent<OTView>();
		// The view and the menu point to each other: MoveView gets the menu here, and the menu
		// gets the view on the next line.
		view.AddComponent<MoveView>().mm = mm;
		mm.view = view;

		mm.creditInputBox = Sprite("CreditInputBox", -280, -1134);
		mm.creditLogo = Sprite("CreditsLogo", -280, -1300);
		mm.musicButton = Sprite("MusicButton", 450, -330);
		// The toggle sits on the music button's own object and gets both that sprite and the menu.
		MenuMusicButtonToggleSprite musicToggle = mm.musicButton.gameObject.AddComponent<MenuMusicButtonToggleSprite>();
		musicToggle.button = mm.musicButton;
		musicToggle.mm = mm;
		mm.minimapFrame = Sprite("MinimapFrame", -882, -730);
		mm.minimap = Sprite("Minimap", -882, -730);
		mm.prevArrow = Arrow(mm, "PrevArrow", "prev", -1100);
		mm.nextArrow = Arrow(mm, "NextArrow", "next", -660);
		mm.mapOver = Sprite("MapOver", -882, -730);
		mm.ddLogo = Sprite("Logo", -200, 200);
		mm.wwwText = Text("WWWText");
		mm.versionNumber = "0.1";
		// One GUIStyle object fills all six style fields, so a change made through one field shows
		// in all of them.
		mm.creditHeaderStyle = mm.creditBodyStyle = mm.mapTitleStyle = mm.mapNumPlayersStyle = mm.textFieldStyle = mm.versionStyle = new GUIStyle();
		// The three skins are likewise one shared GUISkin.
		mm.mainMenuSkin = mm.mainMenuDropdownSkin = mm.mainMenuCampaignButtonSkin = new GUISkin();

		foreach (string name in new[] { "MPButton_MainMenu", "MPButton_Campaign" })
		{
			OTSprite s = Sprite(name);
			MenuSpriteButton b = s.gameObject.AddComponent<MenuSpriteButton>();
			b.button = s;
			b.mm = mm;
			// The action string is the object's own name, e.g. "MPButton_Campaign".
			b.action = name;
		}
		for (int i = 1; i <= 4; i++)
		{
			// For i from 1 to 4 the icons sit at x 792 and the trisks at x 1192, with y -460,
			// -360, -260 and -160; each pair carries its tag ("LevelIcon" or "Trisk").
			Sprite("LevelIcon" + i, 992 - 200, -560 + 100 * i, "LevelIcon");
			Sprite("Trisks" + i, 992 + 200, -560 + 100 * i, "Trisk");
		}
		OTSprite ks = Sprite("KickstarterButton", 400, -300);
		KickstarterButtonSprite ksb = ks.gameObject.AddComponent<KickstarterButtonSprite>();
		ksb.button = ks;
		ksb.mm = mm;
	}

	static OTSprite Arrow(global::MainMenu mm, string name, string action, float x)
	{
		// Both arrows share the minimap's y of -730 and differ only in x and in their action
		// ("prev" or "next").
		OTSprite s = Sprite(name, x, -730);
		ArrowButtonSprite a = s.gameObject.AddComponent<ArrowButtonSprite>();
		a.button = s;
		a.mm = mm;
		a.action = action;
		return s;
	}

	/// <summary>The board-space prefab: GameSpace, a MeshCollider and PauseHandler.</summary>
	static GameObject SpacePrefab(GameController gc, BoardForgeController bc)
	{
		GameObject prefab = Engine.CreateAsset("GameLocation");
		GameSpace space = prefab.AddComponent<GameSpace>();
		// Only one of the two controllers is set: the game scene passes a null
		// BoardForgeController and the board-forge scene a null GameController.
		space.gc = gc;
		space.bc = bc;
		space.relicMotesNoOwner = Motes("RelicMotesNoOwner");
		space.relicMotesBlue = Motes("RelicMotesBlue");
		space.relicMotesYellow = Motes("RelicMotesYellow");
		space.relicMotesRed = Motes("RelicMotesRed");
		space.relicMotesBlack = Motes("RelicMotesBlack");
		space.blueColor = new Color(0, 0, 1);
		space.yellowColor = new Color(1, 1, 0);
		space.redColor = new Color(1, 0, 0);
		space.blackColor = new Color(0, 0, 0);
		// The collider is a trigger, so it reports contact without blocking.
		prefab.AddComponent<MeshCollider>().isTrigger = true;
		prefab.AddComponent<PauseHandler>();
		return prefab;
	}

	static ParticleSystem Motes(string name) { return Engine.CreateAsset(name).AddComponent<ParticleSystem>(); }

	/// <summary>The "Board" object of the board scenes: the map, the turn state, players and units.</summary>
	static Board BoardObject<TState>(out TState state, out PlayerManager playerManager, out UnitManager unitManager) where TState : Component
	{
		GameObject boardObject = new GameObject("Board");
		Board board = boardObject.AddComponent<Board>();
		state = boardObject.AddComponent<TState>();
		playerManager = boardObject.AddComponent<PlayerManager>();
		unitManager = boardObject.AddComponent<UnitManager>();
		// Only the unit manager is linked here, to the player manager; the board and the state get
		// no references.
		unitManager.playerManager = playerManager;
		return board;
	}

	static void Game()
	{
		Camera();
		GameState gameState;
		PlayerManager playerManager;
		UnitManager unitManager;
		Board board = BoardObject(out gameState, out playerManager, out unitManager);

		GameObject gcObject = new GameObject("GameController");
		gcObject.AddComponent<AudioSource>();
		// The controller shares its object with an AudioSource and the EventManager, which gets
		// the controller back on the next lines.
		GameController gc = gcObject.AddComponent<GameController>();
		EventManager eventManager = gcObject.AddComponent<EventManager>();
		eventManager.gc = gc;
		gc.board = board;
		gc.gameState = gameState;
		gc.playerManager = playerManager;
		gc.unitManager = unitManager;
		gc.eventManager = eventManager;
		// Fixes the map the game loads to "two_shores".
		gc.mapOverride = "two_shores";
		gc.myGameLoc = SpacePrefab(gc, null);

		GameObject musicObject = new GameObject("MusicManager");
		gc.musicManager = musicObject.AddComponent<MusicManager>();
		gc.musicManager.source = musicObject.AddComponent<AudioSource>();

		gc.manaDisplay = Text("ManaDisplay");
		UpdateMana updateMana = gc.manaDisplay.gameObject.AddComponent<UpdateMana>();
		updateMana.mana = gc.manaDisplay;
		updateMana.gs = gameState;
		updateMana.gc = gc;
		gc.tooltip = Text("Tooltip");
		gc.announceText = Text("AnnounceText");
		gc.bgTintTexture = Sprite("BGTint", -1024, 0);
		gc.manaJarSprite = Sprite("ManaJar", -440, -300);
		gc.GUIBg = Sprite("GUIBg", 0, -300);
		gc.GUITopBg = Sprite("GUITopBg", 0, 370);
		gc.announcePanel = Sprite("AnnouncePanel");
		// The announce panel and the action counter start at alpha 0, fully transparent.
		gc.announcePanel.alpha = 0;
		gc.statsPanel = Sprite("StatsPanel");
		gc.actionCounter = Sprite("ActionCounter");
		gc.actionCounter.alpha = 0;
		gc.warrenCharacter = Sprite("Warren", -600, -700);
		gc.GUIdialogBG = Sprite("DialogBG", -1024, 0);
		gc.textSprite = Add<OTTextSprite>("StoryText");
		gc.textSprite.position = new Vector2(0, -222);
		gc.textSprite.alpha = 0;
		gc.KSButton = Sprite("KSButton", 200, -200);
		gc.KSButton.gameObject.AddComponent<KickstarterButtonSprite>().button = gc.KSButton;
		gc.MMButton = Sprite("MMButton", -200, -200);
		GameGUIRolloverButton mmButton = gc.MMButton.gameObject.AddComponent<GameGUIRolloverButton>();
		mmButton.button = gc.MMButton;
		mmButton.gc = gc;
		mmButton.action = "MainMenu";
		// All nine skin fields share one GUISkin, and the next line's two styles share one
		// GUIStyle.
		gc.mainMenuSkin = gc.gameSceneSkin = gc.GUIPlayerStatusLabel = gc.GUIPlayerHealthStatusLabel = gc.GUITopBarLabelWhite = gc.GUITopBarLabelDimmed
			= gc.GUITopBarLabelShadow = gc.GUIGameState = gc.statsHeaderSkin = gc.statsLabelSkin = new GUISkin();
		gc.defeatedLabelStyle = gc.storyTextStyle = new GUIStyle();

		// Orthello prototypes that carry components
		GameObject unit = Engine.CreateAsset("Unit");
		unit.AddComponent<OTSprite>();
		unit.AddComponent<UnitStatus>();
		unit.AddComponent<UpdateFrame>().um = unitManager;
		UnitMoveCounter counter = unit.AddComponent<UnitMoveCounter>();
		counter.gs = gameState;
		counter.actionText = Text("ActionText");
		// Registered under its asset name "Unit", so OT.CreateSpriteAt("Unit", ...) clones this
		// object with all its components instead of making a bare sprite.
		OT.RegisterPrototype(unit);
		// Makes four cloud prototypes: HighsommarCloudsTop, HighsommarCloudsBottom,
		// AldenfalleCloudsTop and AldenfalleCloudsBottom, each scrolling at speed 1.
		foreach (string season in new[] { "Highsommar", "Aldenfalle" })
			foreach (string part in new[] { "CloudsTop", "CloudsBottom" })
			{
				GameObject cloud = Engine.CreateAsset(season + part);
				ScrollingCloud scroll = cloud.AddComponent<ScrollingCloud>();
				scroll.cloudSprite = cloud.AddComponent<OTSprite>();
				scroll.speed = 1;
				OT.RegisterPrototype(cloud);
			}

		// HUD buttons
		HudButton<ButtonSprite>(gc, "Guardian", gc.guardianCost);
		HudButton<ButtonSprite>(gc, "Hunter", gc.hunterCost);
		HudButton<ButtonSprite>(gc, "Striker", gc.strikerCost);
		HudButton<ButtonSprite>(gc, "Walker", gc.walkerCost);
		HudButton<ButtonSprite>(gc, "Bridge", gc.bridgeCost);
		HudButton<ButtonSprite>(gc, "EndTurn", 0);
		HudButton<ButtonSprite>(gc, "RestartTurn", 0);
		HudButton<ButtonSprite>(gc, "ExitGame", 0);
		HudButton<AnimalContextButton>(gc, "UpgradeUnit", gc.wolfCost);
		HudButton<ContextButtonSprite>(gc, "AlterLand", gc.landCost);
		HudButton<ContextButtonSprite>(gc, "AlterObstacle", gc.obstacleCost);
		HudButton<ContextButtonSprite>(gc, "LandSteal", gc.landStealCost);
		// The returned component is kept only to give the toggle the music manager; its cost of 0
		// is never set.
		HudButton<ToggleButtonSprite>(gc, "ToggleMusic", 0).musicManager = gc.musicManager;

		Text("TileInfo").gameObject.AddComponent<TileInfo>();
		UpdateTurnTimer timer = Text("TurnTimer").gameObject.AddComponent<UpdateTurnTimer>();
		// The timer's own GUIText, from the same object, is its main label, and a separate
		// "TurnTimerShadow" text is its shadow.
		timer.timer = timer.guiText;
		timer.timerShadow = Text("TurnTimerShadow");
		timer.gc = gc;
		timer.redColor = new Color(1, 0, 0);
		timer.dimColor = new Color(0.5f, 0.5f, 0.5f);

		// The four dots are plain sprites with no other components.
		foreach (string dot in new[] { "PH_BlueDot", "PH_YellowDot", "PH_RedDot", "PH_BlackDot" }) Sprite(dot);
		GameObject view = new GameObject("View");
		view.AddComponent<OTView>();
		view.AddComponent<RepositionCoordinates>().gc = gc;
	}

	/// <summary>A HUD button sprite named after its action ("GuardianButton", "ExitGameButton", ...).</summary>
	static T HudButton<T>(GameController gc, string action, int cost) where T : MonoBehaviour
	{
		OTSprite s = Sprite(action + "Button");
		T b = s.gameObject.AddComponent<T>();
		dynamic d = b;
		d.button = s;
		d.gc = gc;
		d.action = action;
		// ToggleButtonSprite is given no actionCost; every other T gets the cost passed in.
		if (!(b is ToggleButtonSprite)) d.actionCost = cost;
		d.toolTip = action;
		return b;
	}

	static void BoardForge()
	{
		Camera();
		BoardForgeState state;
		PlayerManager playerManager;
		UnitManager unitManager;
		Board board = BoardObject(out state, out playerManager, out unitManager);

		GameObject bcObject = new GameObject("BoardForgeController");
		bcObject.AddComponent<AudioSource>();
		BoardForgeController bc = bcObject.AddComponent<BoardForgeController>();
		bc.boardState = state;
		bc.board = board;
		bc.unitManager = unitManager;
		bc.playerManager = playerManager;
		// The space prefab gets this controller and a null GameController.
		bc.myGameLoc = SpacePrefab(null, bc);
		bc.tooltip = Text("Tooltip");
		bc.GUIBg = Sprite("GUIBg", 0, -300);
		bc.GUITopBg = Sprite("GUITopBg", 0, 370);
		bc.announcePanel = Sprite("AnnouncePanel");
		bc.gameBackground = Sprite("GameBackground");
		bc.mainMenuSkin = bc.gameSceneSkin = bc.GUIPlayerStatusLabel = bc.GUIPlayerHealthStatusLabel = bc.GUITopBarLabelWhite
			= bc.GUITopBarLabelShadow = bc.GUIGameState = bc.statsHeaderSkin = bc.statsLabelSkin = new GUISkin();
		bc.defeatedLabelStyle = new GUIStyle();
		// Here musicManager is a bare GameObject with an AudioSource, unlike the game scene, where
		// it is a MusicManager component.
		bc.musicManager = new GameObject("MusicManager");
		bc.musicManager.AddComponent<AudioSource>();
		Text("TileInfo").gameObject.AddComponent<TileInfo>();
	}

	static void ShakeTile()
	{
		Camera();
		global::ShakeTile shake = Add<global::ShakeTile>("ShakeTile");
		// The shaken tile is given as a GameObject, and the druid unit as an animating sprite 200
		// units to its left.
		shake.tile = Sprite("Tile", 0, 0).gameObject;
		shake.unit = Add<OTAnimatingSprite>("Druid");
		shake.unit.position = new Vector2(-200, 0);
		shake.statsPanel = Sprite("StatsPanel");
		shake.statsPanel.alpha = 0;
		shake.statsLabelSkin = shake.statsHeaderSkin = new GUISkin();
	}

	static void ITweenSample()
	{
		Camera();
		// The three sample components are added with no fields set.
		Add<MoveSample>("MoveSample");
		Add<RotateSample>("RotateSample");
		Add<SampleInfo>("SampleInfo");
	}
}
