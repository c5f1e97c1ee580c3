// The game's four scenes, built in code as the scene files would hold them: the objects, their
// scripts, and the inspector values and links that the scripts read.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Player sets this as Application.levelBuilder, so Engine.Frame calls it with the name passed
	/// to LoadLevelAsync after it has destroyed the objects that are not kept. A name matching none
	/// of the four branches builds nothing and leaves only what survived the load.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "StartScene") StartScene();
		else if (scene == "Transition1") New("Transition").AddComponent<TransitionToGame>();
		else if (scene == "Transition2") New("Transition").AddComponent<TransitionToMain>();
		else if (scene == "Game") Game();
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent. With no
	/// parent they are world coordinates. For example, New("Rim", hoop, 0, 0, -.9f) ends up 0.9 in
	/// front of the hoop wherever the hoop stands.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Player.Show prints an object with an enabled Renderer and no text or button. The Renderer's
	/// box is the object's lossy scale, so sx, sy and sz set the drawn size.
	/// </summary>
	static GameObject Drawn(GameObject g, float sx = 1, float sy = 1, float sz = 1)
	{
		g.AddComponent<Renderer>();
		g.transform.localScale = new Vector3(sx, sy, sz);
		return g;
	}

	static SpriteText Text(string name, GameObject parent, string text = "")
	{
		SpriteText sprite = New(name, parent).AddComponent<SpriteText>();
		sprite.Text = text;
		return sprite;
	}

	/// <summary>
	/// On a tap, UIButton.Tap sends the method string to target, so the string must name a method
	/// of that behaviour.
	/// </summary>
	static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		UIButton button = New(name, parent).AddComponent<UIButton>();
		button.target = target;
		button.method = method;
		return button;
	}

	static AudioSource Sound(GameObject g, string clip)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		return source;
	}

	/// <summary>
	/// A clip carries only its name, which AudioSource prints as "sound: NAME" when played.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void StartScene()
	{
		// The camera sits 10 in front of the origin with no turn. The wheel items, basketball and
		// panels are placed along z relative to it.
		Camera cam = New("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
		GameObject gestures = New("FingerGestures");
		gestures.AddComponent<FingerGestures>();
		gestures.AddComponent<DontDestroyOnLoad>();

		GameObject menu = New("Menu");
		MenuHandler handler = menu.AddComponent<MenuHandler>();
		GestureHandler gesture = menu.AddComponent<GestureHandler>();

		GameObject front = New("FrontObjects");
		GameObject wheel = New("Wheel", front);
		RotateObject rotator = wheel.AddComponent<RotateObject>();
		// A radius of 3 matches the distance at which the four items are set around the wheel, so
		// a ray hits the wheel where the items are.
		wheel.AddComponent<SphereCollider>().radius = 3;
		rotator.audioSource = Sound(wheel, "click");
		// The clicks, titles, items and materials all have four entries, matching the loop below.
		rotator.clicksPerRotation = 4;
		rotator.titles = new GameObject[4];
		rotator.menuObjects = new GameObject[4];
		rotator.buttonMaterials = new Material[4];
		string[] titles = { "FreeThrow", "Trivia", "Products", "Videos" };
		string[] choices = { "Frenzy", "Trivia", "Products", "Video1" };
		for (int i = 0; i < 4; i++)
		{
			// Item i faces the camera when the wheel is turned to i * 90 degrees.
			float a = i * Mathf.Deg2Rad * 90;
			// With a = 0 the first item sits at (0, 0, -3), the point nearest the camera. With a =
			// 90 degrees the second sits at about (3, 0, 0), and the third at (0, 0, 3) behind the
			// wheel.
			rotator.menuObjects[i] = Drawn(New("Item" + (i + 1), wheel, 3 * (float)System.Math.Sin(a), 0, -3 * Mathf.Cos(a)));
			// One Material object is shared by the item's renderer and buttonMaterials. A colour
			// set through either one changes the "lit" value that Show prints for that item.
			rotator.menuObjects[i].renderer.material = rotator.buttonMaterials[i] = new Material();
			// The titles are children of FrontObjects rather than of the wheel, so turning the
			// wheel does not move them. Each title calls handler with choices[i], which differs
			// from its own name for the first and last items.
			rotator.titles[i] = Button(titles[i], front, handler, choices[i]).gameObject;
		}

		// Scaled by 5, the default collider radius of 0.5 becomes 2.5 for raycasts, since the
		// radius is multiplied by the largest scale axis.
		GameObject basketball = Drawn(New("Basketball", null, 0, 0, 4), 5, 5, 5);
		basketball.AddComponent<RotateBB>();
		basketball.AddComponent<SphereCollider>();

		GameObject message = New("MessagePanel");
		Text("Message", message, "QUIT?");
		Button("Quit", message, handler, "OnQuit");
		Button("Cancel", message, handler, "OnCancel");
		// MenuButton has no parent, so hiding the message panel or the front objects leaves it as
		// it is.
		GameObject menuButton = Button("MenuButton", null, handler, "ToMenu").gameObject;

		GameObject holder = New("VideoPanelHolder");
		VideoPanels videos = holder.AddComponent<VideoPanels>();
		videos.cam = cam;
		videos.videoPanels = new UIPanel[3];
		for (int i = 0; i < 3; i++)
		{
			// Each video panel is a 2 by 2 box holding a Play button that calls PlayMovie1,
			// PlayMovie2 or PlayMovie3 on the same VideoPanels.
			videos.videoPanels[i] = Drawn(New("Video" + (i + 1), holder), 2, 2).AddComponent<UIPanel>();
			Button("Play" + (i + 1), videos.videoPanels[i].gameObject, videos, "PlayMovie" + (i + 1));
		}

		EZScaleObject scaler = Drawn(New("Background", null, 0, 0, 50), 3, 2, 0).AddComponent<EZScaleObject>();
		scaler.renderCamera = cam;
		// The point (480, 320) is the centre of the 960 by 640 screen, and 60 is the distance in
		// front of the camera.
		scaler.screenPos = new Vector3(480, 320, 60);

		// UIPanelManager.BringIn picks among its children by name, so the panel names below are
		// the names that the scripts must pass.
		GameObject panels = New("UIPanelManager");
		panels.AddComponent<UIPanelManager>();
		GameObject menuPanel = New("MenuPanel", panels);
		menuPanel.AddComponent<UIPanel>();
		Button("Website", menuPanel, handler, "TestSite");

		GameObject freeThrow = New("FreethrowGamePanel", panels);
		freeThrow.AddComponent<UIPanel>();
		RulesPanel rules = Text("Rules", freeThrow, "SCORE AS MANY BASKETS AS YOU CAN IN 30 SECONDS").gameObject.AddComponent<RulesPanel>();
		rules.appleDisclaimer = Text("Disclaimer", rules.gameObject, "DISCLAIMER").gameObject;
		Button("Play", freeThrow, handler, "PlayGame");
		Button("Back", freeThrow, handler, "ToMenu");

		TriviaPanel(New("TriviaGamePanel", panels), handler);

		GameObject products = New("ProductsPanel", panels);
		products.AddComponent<UIPanel>();
		New("ScrollList", products).AddComponent<ScrollList>();
		Button("Shop", products, handler, "ToProductsURL");
		Button("Back", products, handler, "ToMenu");

		// The links are set only after every object they point to exists. Each chained assignment
		// gives the menu handler and the gesture handler the same camera and ball.
		handler.renderCamera = gesture.cam = cam;
		handler.frontObjects = front;
		handler.basketball = gesture.basketball = basketball;
		handler.messagePanel = message;
		handler.videoPanels = videos;
		handler.videoPanelHolder = holder;
		handler.menuButton = menuButton;
		// This is the radius-3 SphereCollider added to the wheel above.
		gesture.cylinder = wheel.collider;
		gesture.rotator = rotator;
		gesture.menuHandler = handler;
	}

	/// <summary>
	/// The panel is built as three child groups (start, running and finished). The running group
	/// hangs under GameBackground and so shares its position, 5 deeper than the panel.
	/// </summary>
	static void TriviaPanel(GameObject panel, MenuHandler handler)
	{
		TriviaGame game = panel.AddComponent<TriviaGame>();
		game.menuHandler = handler;
		game.playerSound = Sound(panel, "music");
		game.showAnswer = Clip("reveal");
		game.chooseAnswer = Clip("choose");
		game.selectButton = Clip("select");

		game.gameStartObjects = New("StartObjects", panel);
		Button("Start", game.gameStartObjects, game, "StartGame");
		game.scoreToBeat = Text("ScoreToBeat", game.gameStartObjects, "SCORE TO BEAT");
		game.highScore = Text("HighScore", game.gameStartObjects);

		game.gameBackground = Drawn(New("GameBackground", panel, 0, 0, 5));
		game.gameRunningObjects = New("RunningObjects", game.gameBackground);
		game.questionTitle = Text("QuestionTitle", game.gameRunningObjects);
		game.timerText = Text("Timer", game.gameRunningObjects);
		game.questionObjects = New("QuestionObjects", game.gameRunningObjects);
		game.question = Text("Question", game.questionObjects);
		game.answers = new SpriteText[4];
		game.radioButtons = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Each answer is a button with a SpriteText on the same object, so Show prints both
			// the bracketed name and the answer's text.
			game.answers[i] = Button("Answer" + (i + 1), game.questionObjects, game, "SelectButton" + (i + 1)).gameObject.AddComponent<SpriteText>();
			// The radio marks stack down from y = 1 to y = -2, one for each answer row, at a fifth
			// of unit size.
			game.radioButtons[i] = Drawn(New("Radio" + (i + 1), game.questionObjects, -3, 1 - i, 5), .2f, .2f, .2f);
		}
		game.submitButton = Button("Submit", game.questionObjects, game, "Submit");
		game.answerObjects = New("AnswerObjects", game.gameRunningObjects);
		game.answerText = Text("Feedback", game.answerObjects);
		Button("Continue", game.answerObjects, game, "Continue");

		game.gameFinishedObjects = New("FinishedObjects", panel);
		game.resultsText = Text("Results", game.gameFinishedObjects);
		game.finalHighScoreText = Text("FinalHighScoreText", game.gameFinishedObjects);
		game.finalHighScore = Text("FinalHighScore", game.gameFinishedObjects);
		Button("PlayAgain", game.gameFinishedObjects, game, "PlayAgain");
		Button("Quit", game.gameFinishedObjects, game, "Quit");
	}

	static void Game()
	{
		Camera cam = New("Main Camera").AddComponent<Camera>();
		GameObject round = New("FrenzyGame");
		FrenzyGame game = round.AddComponent<FrenzyGame>();
		game.playerSound = Sound(round, "crowd");
		game.rimBounce = Clip("rim");
		game.crowdCheer = Clip("cheer");
		game.timeText = Text("Time", round);
		game.scoreText = Text("Score", round);
		game.scoreToBeat = Text("ScoreToBeat", round, "SCORE TO BEAT");
		game.highScoreText = Text("HighScore", round);
		game.frenzyEndScreen = New("EndScreen", round);
		game.finalScoreText = Text("FinalScore", game.frenzyEndScreen);
		game.finalHighScoreText = Text("FinalHighScoreText", game.frenzyEndScreen);
		game.finalHighScore = Text("FinalHighScore", game.frenzyEndScreen);
		Button("PlayAgain", game.frenzyEndScreen, game, "PlayAgain");
		Button("Menu", game.frenzyEndScreen, game, "BackToMenu");
		game.waitSpinner = Drawn(New("WaitSpinner", round, 0, 0, 10));
		game.waitSpinner.AddComponent<WaitSpinner>();

		// The hoop stands where a straight flick of a third of the screen's height in 0.2 s, from
		// where the ball waits, carries the ball; the rim is at its front.
		GameObject hoop = Drawn(New("Hoop", null, 0, 6.2f, 22));
		hoop.AddComponent<HoopRotator>();
		// The rim lies at world (0, 6.2, 21.1) with radius 0.1. The ball's radius is 0.5 × 0.5 =
		// 0.25, so contact is reported once their centres come within 0.35.
		New("Rim", hoop, 0, 0, -.9f).AddComponent<SphereCollider>().radius = .1f;
		// WinPoint sits at the hoop's own position and has no collider. It is only a point handed
		// to ThrowBall.
		GameObject win = New("WinPoint", hoop);
		Drawn(New("Net", hoop), .5f, 1, .5f).AddComponent<KeepUpright>();

		GameObject ball = Drawn(New("Ball"), .5f, .5f, .5f);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		Sound(ball, "bounce");
		ball.AddComponent<BallActions>();
		// Engine.Prefab runs after all of the ball's components are added, so the template and
		// everything on it leaves the running scene and stays still until copied.
		Engine.Prefab(ball);

		GameObject thrower = New("Thrower", null, 0, -4, 18);
		// The thrower stands below and in front of the hoop, tilted 15 degrees about x.
		thrower.transform.localEulerAngles = new Vector3(15, 0, 0);
		ThrowBall throwBall = thrower.AddComponent<ThrowBall>();
		throwBall.cam = cam;
		throwBall.winObject = win;
		throwBall.frenzyGame = game;
		throwBall.ballObject = ball.rigidbody;
		throwBall.constForceMultiplier = 5;
		throwBall.throwForce = 1.5f;
		throwBall.xVelocityScale = 20;
	}
}
