/*
 * Builds the whole scene in code for Host.Start: camera, background, audio, cloud saves, services
 * and a canvas, then a SceneManager whose prefab fields are each filled by one template method.
 * The template methods compose small helpers: Node makes a positioned RectTransform child, and
 * Label, Picture and Press add a text, an image or a button to it. Clip, ShowHideClips and
 * DirectionClips chain animator clips onto a panel. Every template is parented to the shared
 * holder, so holder must exist before any template method runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the engine's scene and prefabs would hold: plain objects, no art. Prefab
/// templates live under one inactive holder, so only their copies wake.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Set in Build before any template method runs; Node parents templates to it, so a template
	/// built before that would fail or land under an earlier holder.
	/// </summary>
	static GameObject holder;

	/// <summary>
	/// Each call makes a new set of objects and replaces holder; the steps run in order because
	/// later ones reference objects made by earlier ones.
	/// </summary>
	public static void Build()
	{
		// An orthographic size of 5 is half the visible height, so the 10-unit-tall background
		// bounds match the full 2 × 5 view.
		new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5f;
		GameObject background = new GameObject("Background");
		background.AddComponent<Renderer>().bounds = new Bounds(Vector3.zero, new Vector3(6f, 10f, 0f));
		background.AddComponent<BackgroundScaler>();

		// Both audio sources are parented to the AudioManager object; only the music source gets a
		// clip here, and the solved clip is kept on the manager itself.
		GameObject audio = new GameObject("AudioManager");
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		audioManager.soundManager = new GameObject("soundManager");
		audioManager.soundManager.AddComponent<AudioSource>();
		audioManager.soundManager.transform.SetParent(audio.transform);
		audioManager.musicManager = new GameObject("musicManager");
		audioManager.musicManager.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
		audioManager.musicManager.transform.SetParent(audio.transform);
		audioManager.solvedClip = new AudioClip { name = "solved" };

		// Started before the SceneManager: the settings panel reads the loaded flags in its Awake.
		new GameObject("CloudSaveScript").AddComponent<CloudSaveScript>();

		// All four service components share one object, which is handed to the SceneManager as
		// servicesManager below.
		GameObject services = new GameObject("ServicesManager");
		services.AddComponent<Purchaser>();
		services.AddComponent<GameServicesManager>();
		services.AddComponent<SimpleAds>();
		services.AddComponent<AdManager>();

		// Host reads this CanvasGroup's blocksRaycasts to decide whether taps and drags are
		// accepted, so the canvas must carry one.
		GameObject canvasObject = new GameObject("Canvas");
		canvasObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
		Canvas canvas = canvasObject.AddComponent<Canvas>();
		canvasObject.AddComponent<CanvasGroup>();

		// Deactivated before any template is parented to it.
		holder = new GameObject("Prefabs");
		holder.SetActive(false);

		// Added only after the canvas, services and holder exist, since its fields below point at
		// them.
		SceneManager sceneManager = new GameObject("SceneManager").AddComponent<SceneManager>();
		sceneManager.canvas = canvas;
		sceneManager.servicesManager = services;
		// A bare stretched panel with no controller or children.
		sceneManager.plainCanvasGameObjectPrefab = Panel("PlainCanvas");
		sceneManager.splashPanelPrefab = Splash();
		sceneManager.mainChaptersPanelPrefab = Chapters();
		sceneManager.mainThemesPanelPrefab = Themes();
		sceneManager.mainSettingsPanelPrefab = Settings();
		sceneManager.mainRewardPanelPrefab = Reward();
		sceneManager.mainTutorialPanelPrefab = Tutorial();
		sceneManager.gamePanelPrefab = Game();
		sceneManager.gameLettersPanelPrefab = Letters();
		sceneManager.gameWordsListPanelPrefab = WordsList();
		sceneManager.gameCorrectPanelPrefab = Correct();
		sceneManager.gameHintsPanelPrefab = Hints();
		sceneManager.gameBuyCoinsPanelPrefab = Store();
		sceneManager.topBarPanelPrefab = TopBar();
		sceneManager.itemsObtainedPanelPrefab = ItemsObtained();
	}

	/// <summary>
	/// x and y set the anchored offset from the parent's anchor in canvas units; passing false to
	/// SetParent keeps these local values as set instead of adjusting them to keep a world
	/// position.
	/// </summary>
	static GameObject Node(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject node = new GameObject(name);
		node.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
		node.transform.SetParent(parent.transform, false);
		return node;
	}

	/// <summary>
	/// Anchors at 0 and 1 with a zero sizeDelta stretch the panel to fill its parent exactly.
	/// </summary>
	static GameObject Panel(string name)
	{
		GameObject panel = Node(name, holder);
		panel.GetComponent<RectTransform>().anchorMin = Vector2.zero;
		panel.GetComponent<RectTransform>().anchorMax = Vector2.one;
		panel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		return panel;
	}

	static GameObject Label(string name, GameObject parent, string text, float x = 0f, float y = 0f)
	{
		GameObject label = Node(name, parent, x, y);
		label.AddComponent<Text>().text = text;
		return label;
	}

	static GameObject Picture(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		GameObject picture = Node(name, parent, x, y);
		picture.AddComponent<Image>();
		return picture;
	}

	/// <summary>
	/// onClick is null for the item templates, which get no listener here. The text goes on the
	/// same object as the Button, so Host's Describe prints the button's number and label on one
	/// line.
	/// </summary>
	static GameObject Press(string name, GameObject parent, UnityAction onClick, string text = null, float x = 0f, float y = 0f)
	{
		GameObject button = Node(name, parent, x, y);
		Button pressable = button.AddComponent<Button>();
		if (onClick != null)
		{
			pressable.onClick.AddListener(onClick);
		}
		if (text != null)
		{
			button.AddComponent<Text>().text = text;
		}
		return button;
	}

	/// <summary>
	/// With the default direction of -1 no parameter name is passed, so the clip depends only on
	/// its condition; a direction of 0 or more passes "direction" with that value. Returning the
	/// animator lets calls nest, as in Clip(Clip(a, ...), ...).
	/// </summary>
	static Animator Clip(Animator animator, string condition, string eventName, int direction = -1, float length = Animator.CLIP_LENGTH)
	{
		animator.AddClip(condition, direction < 0 ? null : "direction", direction, eventName, length);
		return animator;
	}

	/// <summary>
	/// Adds a new Animator, so it suits only panels that get no other clips.
	/// </summary>
	static void ShowHideClips(GameObject panel)
	{
		Clip(Clip(panel.AddComponent<Animator>(), "isShowing", "ShowSceneFinished"), "isHiding", "HideSceneFinished");
	}

	/// <summary>
	/// Reuses an Animator already on the panel, so two calls stack clips on one animator. For
	/// example, direction 1 with side "Up" adds isShowing and isHiding clips raising
	/// ShowSceneUpFinished and HideSceneUpFinished. Across this file the directions pair as 0 Left,
	/// 1 Up, 2 Right and 3 Down.
	/// </summary>
	static Animator DirectionClips(GameObject panel, int direction, string side)
	{
		Animator animator = panel.GetComponent<Animator>() ?? panel.AddComponent<Animator>();
		Clip(animator, "isShowing", "ShowScene" + side + "Finished", direction);
		return Clip(animator, "isHiding", "HideScene" + side + "Finished", direction);
	}

	/// <summary>
	/// A sprite carrying only a name; Host prints that name after "image".
	/// </summary>
	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	static GameObject Splash()
	{
		// Negative y values place children further down the panel.
		GameObject panel = Panel("SplashPanel");
		SplashController splash = panel.AddComponent<SplashController>();
		splash.titleImage = Picture("titleImage", panel, 0f, -800f);
		splash.loadingLetters = Label("loadingLetters", panel, "Memuat...", 0f, -1200f);
		splash.loadingLetters.AddComponent<ScaleAnimation>();
		return panel;
	}

	static GameObject Chapters()
	{
		GameObject panel = Panel("MainChaptersPanel");
		MainChaptersController chapters = panel.AddComponent<MainChaptersController>();
		chapters.chaptersScrollView = Node("chaptersScrollView", panel, 0f, -160f);
		chapters.chaptersContent = Node("chaptersContent", chapters.chaptersScrollView);
		// The locked panel is itself a button whose click calls StartHidingLocked, with its text
		// as a child.
		chapters.lockedPanel = Press("lockedPanel", panel, chapters.StartHidingLocked, null, 0f, -900f);
		chapters.lockedText = Label("lockedText", chapters.lockedPanel, string.Empty);

		// The chapter button template hangs under holder, not the panel, so copies of the panel do
		// not carry it.
		GameObject button = Press("chapterButton", holder, null);
		ChapterButton chapterButton = button.AddComponent<ChapterButton>();
		chapterButton.chapterTitle = Label("chapterTitle", button, string.Empty, 20f);
		chapterButton.progressText = Label("progressText", button, string.Empty, 600f);
		chapterButton.progressFill = Picture("progressFill", button, 400f);
		chapterButton.lockImage = Picture("lockImage", button, 700f);
		chapters.chapterButtonPrefab = button;

		// One animator ends up with Up and Down show and hide clips, plus the locked show and hide
		// clips, which take no direction.
		DirectionClips(panel, 1, "Up");
		Clip(DirectionClips(panel, 3, "Down"), "isLockedShowing", "ShowLockedFinished");
		Clip(panel.GetComponent<Animator>(), "isLockedHiding", "HideLockedFinished");
		return panel;
	}

	static GameObject Themes()
	{
		GameObject panel = Panel("MainThemesPanel");
		MainThemesController themes = panel.AddComponent<MainThemesController>();
		themes.themesContent = Node("themesContent", Node("themesScrollView", panel, 0f, -160f));

		// Same layout as the chapter button, without the lock image.
		GameObject button = Press("themeButton", holder, null);
		ThemeButton themeButton = button.AddComponent<ThemeButton>();
		themeButton.themeTitle = Label("themeTitle", button, string.Empty, 20f);
		themeButton.progressText = Label("progressText", button, string.Empty, 600f);
		themeButton.progressFill = Picture("progressFill", button, 400f);
		themes.themeButtonPrefab = button;

		DirectionClips(panel, 1, "Up");
		DirectionClips(panel, 3, "Down");
		return panel;
	}

	static GameObject Settings()
	{
		GameObject panel = Panel("MainSettingsPanel");
		MainSettingsController settings = panel.AddComponent<MainSettingsController>();
		// Settings and credits are sibling nodes in one panel; the credits back button calls
		// ShowSettings.
		settings.settings = Node("settings", panel);
		// The settings buttons step down by 150 from y -300 to -1200.
		GameObject sound = Press("soundButton", settings.settings, settings.SoundButtonClicked, null, 0f, -300f);
		settings.soundIcon = Picture("soundIcon", sound);
		settings.soundText = Label("soundText", sound, string.Empty, 200f);
		GameObject music = Press("musicButton", settings.settings, settings.MusicButtonClicked, null, 0f, -450f);
		settings.musicIcon = Picture("musicIcon", music);
		settings.musicText = Label("musicText", music, string.Empty, 200f);
		Press("leaderboardsButton", settings.settings, settings.LeaderboardsButtonClicked, "PAPAN PERINGKAT", 0f, -600f);
		Press("achievementsButton", settings.settings, settings.AchievementsButtonClicked, "PENCAPAIAN", 0f, -750f);
		Press("creditsButton", settings.settings, settings.CreditsButtonClicked, "KREDIT", 0f, -900f);
		settings.removeAdsButton = Press("removeAdsButton", settings.settings, settings.RemoveAdsButtonClicked, "HAPUS IKLAN", 0f, -1050f);
		settings.restorePurchasesButton = Press("restorePurchasesButton", settings.settings, settings.RestorePurchasesButtonClicked, "PULIHKAN PEMBELIAN", 0f, -1200f);
		settings.credits = Node("credits", panel);
		Label("creditsText", settings.credits, "Dibuat oleh tim pengembang", 0f, -300f);
		Press("creditsBackButton", settings.credits, settings.ShowSettings, "KEMBALI", 0f, -600f);
		// The on and off sprites are handed to the controller to swap on the sound and music
		// icons.
		settings.soundOnSprite = Art("soundOn");
		settings.soundOffSprite = Art("soundOff");
		settings.musicOnSprite = Art("musicOn");
		settings.musicOffSprite = Art("musicOff");
		ShowHideClips(panel);
		return panel;
	}

	static GameObject Reward()
	{
		GameObject panel = Panel("MainRewardPanel");
		MainRewardController reward = panel.AddComponent<MainRewardController>();
		// The daily template is an image whose four children sit 150 apart along x; it lives under
		// holder like the other templates.
		GameObject daily = Picture("dailyImage", holder);
		DailyBar dailyBar = daily.AddComponent<DailyBar>();
		dailyBar.dailyBar = Picture("dailyBar", daily, 150f);
		dailyBar.dailyHintText = Label("dailyHintText", daily, string.Empty, 300f);
		dailyBar.dailyTick = Picture("dailyTick", daily, 450f);
		dailyBar.dailyBlackScreen = Picture("dailyBlackScreen", daily, 600f);
		reward.dailyImagePrefab = daily;
		// Five day sprites, day1 to day5, in order.
		reward.dailySprites = new Sprite[] { Art("day1"), Art("day2"), Art("day3"), Art("day4"), Art("day5") };
		ShowHideClips(panel);
		return panel;
	}

	static GameObject Tutorial()
	{
		GameObject panel = Panel("MainTutorialPanel");
		MainTutorialController tutorial = panel.AddComponent<MainTutorialController>();
		// The whole panel is a button, so Host numbers it and tapping that number calls
		// ButtonClicked.
		panel.AddComponent<Button>().onClick.AddListener(tutorial.ButtonClicked);
		panel.AddComponent<Text>().text = "Seret huruf ke urutan yang benar untuk menebak kata";
		ShowHideClips(panel);
		return panel;
	}

	static GameObject Game()
	{
		GameObject panel = Panel("GamePanel");
		// The game panel holds only the theme text; its letters, word list and other panels come
		// from separate prefab fields.
		panel.AddComponent<GameController>().gameThemeText = Label("gameThemeText", panel, string.Empty, 0f, -200f);
		return panel;
	}

	static GameObject Letters()
	{
		GameObject panel = Panel("GameLettersPanel");
		GameLettersController letters = panel.AddComponent<GameLettersController>();
		letters.progressBars = new GameObject[5];
		for (int i = 0; i < letters.progressBars.Length; i++)
		{
			// The bars sit 200 apart at x = 140 + 200 × i, so 140, 340, 540, 740 and 940 for i
			// from 0 to 4.
			letters.progressBars[i] = Picture("progressBar" + (i + 1), panel, 140f + i * 200f, -350f);
			letters.progressBars[i].AddComponent<GameProgressBar>();
		}
		letters.hintsText = Label("hintsText", panel, string.Empty, 0f, -500f);
		letters.lettersArea = Node("lettersArea", panel, 0f, -700f);
		// Placeholders, other boxes and letter boxes are three children of lettersArea, made in
		// that order.
		letters.letterPlaceholders = Node("letterPlaceholders", letters.lettersArea);
		letters.otherLetterBoxes = Node("otherLetterBoxes", letters.lettersArea);
		letters.letterBoxes = Node("letterBoxes", letters.lettersArea);
		// The four bottom buttons sit 270 apart along x at y -1600.
		Press("wordsListButton", panel, letters.WordsListButtonClicked, "DAFTAR KATA", 0f, -1600f);
		Press("hintsButton", panel, letters.HintsButtonClicked, "PETUNJUK", 270f, -1600f);
		Press("shuffleButton", panel, letters.ShuffleButtonClicked, "ACAK", 540f, -1600f);
		Press("skipButton", panel, letters.SkipButtonClicked, "LEWATI", 810f, -1600f);

		// The letter's Label must stay the first child, because Host reads GetChild(0)'s Text for
		// each tile it finds by its LetterDraggableBox.
		letters.letterBoxPrefab = Picture("letterBox", holder);
		letters.letterBoxPrefab.AddComponent<CanvasGroup>();
		letters.letterBoxPrefab.AddComponent<LetterDraggableBox>();
		Label("letter", letters.letterBoxPrefab, string.Empty);
		// Lacks a LetterDraggableBox, so Host prints it as a plain image rather than as a slot.
		letters.otherLetterBoxPrefab = Picture("otherLetterBox", holder);
		Label("letter", letters.otherLetterBoxPrefab, string.Empty);

		// Adds Right (2) and Left (0) show and hide clips, then the letters' own show and hide
		// clips with no direction, all on one animator.
		DirectionClips(panel, 2, "Right");
		Animator animator = DirectionClips(panel, 0, "Left");
		Clip(Clip(animator, "isShowingLetters", "ShowLettersFinished"), "isHidingLetters", "HideLettersFinished");
		return panel;
	}

	static GameObject WordsList()
	{
		GameObject panel = Panel("GameWordsListPanel");
		GameWordsListController wordsList = panel.AddComponent<GameWordsListController>();
		wordsList.wordsListContent = Node("wordsListContent", Node("wordsListScrollView", panel, 0f, -300f));
		// The word bar template is a plain node without image or button, holding the id and answer
		// texts.
		GameObject bar = Node("wordBar", holder);
		WordBar wordBar = bar.AddComponent<WordBar>();
		wordBar.wordIdText = Label("wordIdText", bar, string.Empty);
		wordBar.wordAnswerText = Label("wordAnswerText", bar, string.Empty, 150f);
		wordsList.wordBarPrefab = bar;
		ShowHideClips(panel);
		return panel;
	}

	static GameObject Correct()
	{
		GameObject panel = Panel("GameCorrectPanel");
		panel.AddComponent<Text>().text = "BENAR!";
		// The panel itself shows the text, and the hint bar is a child label.
		panel.AddComponent<GameCorrectController>().correctHintBar = Label("correctHintBar", panel, "+1 PETUNJUK", 0f, -1000f);
		// Long enough for the progress bar's three flashes to end before the next question lights it.
		Clip(Clip(panel.AddComponent<Animator>(), "isShowing", "ShowSceneFinished", -1, 1.5f), "isShowingHints", "ShowSceneFinished", -1, 1.5f);
		return panel;
	}

	static GameObject Hints()
	{
		GameObject panel = Panel("GameHintsPanel");
		GameHintsController hints = panel.AddComponent<GameHintsController>();
		// The use-hint button and the out-of-hints text sit at the same spot.
		hints.useHintButton = Press("useHintButton", panel, hints.UseHint, "GUNAKAN PETUNJUK", 0f, -700f);
		hints.outOfHintsText = Label("outOfHintsText", panel, string.Empty, 0f, -700f);
		hints.watchVideoButton = Press("watchVideoButton", panel, hints.WatchVideo, "TONTON VIDEO", 0f, -850f);
		Press("buyButton", panel, hints.BuyCoins, "BELI PETUNJUK", 0f, -1000f);
		Press("closeButton", panel, hints.Close, "TUTUP", 0f, -1150f);
		ShowHideClips(panel);
		return panel;
	}

	static GameObject Store()
	{
		GameObject panel = Panel("GameBuyCoinsPanel");
		GameBuyCoinsController store = panel.AddComponent<GameBuyCoinsController>();
		// buys[i] goes with packs[i], so index 0 pairs BuyHints1 with 30, 1 with 100 and 2 with
		// 300.
		UnityAction[] buys = { store.BuyHints1, store.BuyHints2, store.BuyHints3 };
		string[] packs = { "30", "100", "300" };
		store.costButtons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Names come out as buy30Button, buy100Button and buy300Button, at y -600, -750 and
			// -900.
			GameObject button = Press("buy" + packs[i] + "Button", panel, buys[i], packs[i] + " PETUNJUK", 0f, -600f - i * 150f);
			// Each cost label is a child of its button at x 600.
			store.costButtons[i] = Label("cost", button, string.Empty, 600f);
		}
		Press("closeButton", panel, store.Close, "TUTUP", 0f, -1200f);
		ShowHideClips(panel);
		return panel;
	}

	static GameObject TopBar()
	{
		GameObject panel = Panel("TopBarPanel");
		TopBarController topBar = panel.AddComponent<TopBarController>();
		// The back button is kept in no field; its listener alone ties it to the controller.
		Press("backButton", panel, topBar.BackButtonClicked, "<", 0f);
		topBar.titleText = Label("titleText", panel, string.Empty, 200f);
		topBar.settingsButton = Press("settingsButton", panel, topBar.SettingsButtonClicked, "PENGATURAN", 500f);
		topBar.helpButton = Press("helpButton", panel, topBar.HelpButtonClicked, "BANTUAN", 650f);
		topBar.rewardButton = Press("rewardButton", panel, topBar.RewardButtonClicked, "HADIAH", 800f);
		// Sits between the reward button at x 800 and the hints text at x 1000.
		topBar.rewardWarningImage = Picture("rewardWarningImage", panel, 850f);
		topBar.rewardWarningImage.AddComponent<ScaleAnimation>();
		topBar.hintsText = Label("hintsText", panel, string.Empty, 1000f);
		return panel;
	}

	static GameObject ItemsObtained()
	{
		GameObject panel = Panel("ItemsObtainedPanel");
		panel.AddComponent<ItemsObtainedController>().itemsObtainedText = Label("itemsObtainedText", panel, string.Empty, 0f, -900f);
		// This panel gets a show clip only, with no hide clip.
		Clip(panel.AddComponent<Animator>(), "isShowing", "ShowSceneFinished");
		return panel;
	}
}
