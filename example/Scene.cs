// The start's part of Unity: the loading level and the game level, built and wired as their scenes
// would be (missing art is left out: nothing is drawn), and the player's typed commands.
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	/// <summary>The level's main parts, set each time a level is built.</summary>
	public static InitScene init;
	public static Char dog;
	public static Operator op;
	public static Timer timer;
	static int logShown;

	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
		{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "escape", KeyCode.Escape }, { "menu", KeyCode.Menu },
		{ "e", KeyCode.E }, { "r", KeyCode.R }, { "o", KeyCode.O }, { "p", KeyCode.P } };

	// A button sends its message to its target with itself as the argument, as NGUI's button message does.
	static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]> {
		{ "next", new[] { "next", "how to", "NextHowTo" } }, { "replay", new[] { "replay", "Main Camera", "Replay" } },
		{ "skip", new[] { "skip", "Main Camera", "SkipScoreCounting" } }, { "cheatA", new[] { "cheat A", "dog", "Cheat" } },
		{ "cheatB", new[] { "cheat B", "dog", "Cheat" } }, { "website", new[] { "website", "Main Camera", "Website" } },
		{ "quit", new[] { "quit", "Main Camera", "Quit" } } };

	/// <summary>Registers the two levels, starts afresh, loads level 0 and runs its first frame.</summary>
	public static void Boot(int seed)
	{
		Engine.levels.Clear();
		Engine.levels.Add(LoadingLevel);
		Engine.levels.Add(GameLevel);
		Engine.Reset(seed);
		logShown = 0;
		Engine.Load(0);
		Engine.Frame();
	}

	/// <summary>Does one typed command and the frames it takes; false for a command it does not know.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		string[] button;
		if (w.Length == 1 && keys.TryGetValue(w[0], out key)) Engine.Release(key);
		else if (w.Length == 2 && w[0] == "wait") { Engine.Run(Number(w[1])); return true; }
		else if (w.Length == 3 && w[0] == "swipe")
		{
			Application.platform = RuntimePlatform.Android;
			Engine.Touch(TouchPhase.Began, 0, Number(w[1]));
			Engine.Frame();
			Engine.Touch(TouchPhase.Ended, 0, Number(w[2]));
		}
		else if (w.Length == 3 && w[0] == "click") Engine.Click(Number(w[1]), Number(w[2]));
		else if (w.Length == 2 && w[0] == "press" && buttons.TryGetValue(w[1], out button))
		{
			GameObject pressed = GameObject.Find(button[0]), target = GameObject.Find(button[1]);
			if (pressed != null && target != null) target.SendMessage(button[2], pressed, SendMessageOptions.DontRequireReceiver);
		}
		else return false;
		Engine.Frame();
		return true;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>One line of what the player sees, and what was printed since the last line.</summary>
	public static string Status()
	{
		string s = "t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " level=" + Engine.loadedLevel;
		if (Engine.loadedLevel == 0) s += " " + init.loadinglabel.text.Replace("\n", "");
		else
		{
			GUIman gui = op.GetComponent<GUIman>();
			s += " meter=" + dog.meter.text + " hearts=" + dog.hearts.Count(h => h.activeSelf) + " gathered=" + op.scores.gatherScoreDisplay.text
				+ " score=" + op.scores.scoreDisplay.text + " total=" + op.GOScoreDisp.text + " high=" + PlayerPrefs.GetInt("highScore")
				+ " clip=" + dog.animation.playing + " scale=" + Time.timeScale + " sky=" + timer.hour;
			if (op.howToUI.activeSelf) s += " | tutorial: " + op.howToUI.GetComponent<UILabel>().text;
			if (gui.playMenu.activeSelf) s += " | menu, high score " + gui.highScoreDisp.text;
			if (op.GameOverGui.activeSelf) s += " | game over";
			if (op.socialScore.socialPanel.activeSelf) s += " | social score " + op.socialScore.socialScoreDisp.text;
		}
		if (GUILayout.lines.Any(l => l != "")) s += " | overlay: " + string.Join(" ", GUILayout.lines.Where(l => l != ""));
		if (Engine.log.Count > logShown) s += " | " + string.Join("; ", Engine.log.Skip(logShown));
		logShown = Engine.log.Count;
		return s;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float width = 1, float height = 1)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }
	static GameObject Animated(GameObject g) { g.AddComponent<Animation>(); return g; }
	static UILabel Label(string name, Transform parent = null) { return Make(name, parent).AddComponent<UILabel>(); }
	static GameObject Solid(GameObject g, bool trigger) { g.AddComponent<Collider>().isTrigger = trigger; return g; }

	static AudioSource Sound(GameObject g)
	{
		var a = g.AddComponent<AudioSource>();
		a.clip = new AudioClip { length = 0.3f };
		return a;
	}

	static Vector3[] Formation(Func<int, float> height) { return Enumerable.Range(0, 8).Select(i => new Vector3(i * 3, height(i), 0)).ToArray(); }

	static void LoadingLevel()
	{
		init = Make("init").AddComponent<InitScene>();
		init.currentVersion = 1;
		init.storeType = StoreType.Google;
		init.loadinglabel = Label("loading");
	}

	static void GameLevel()
	{
		Solid(Make("landscape", null, 50000, -5, 100200, 10), false).transform.localScale = new Vector3(100200, 10, 1000);

		GameObject cam = Make("Main Camera", null, 26, 3.3f);
		cam.AddComponent<Camera>();
		op = cam.AddComponent<Operator>();
		var control = cam.AddComponent<Control>();
		var gui = cam.AddComponent<GUIman>();
		var blast = cam.AddComponent<ExplotionAtMouseclick>();
		blast.force = 3000;
		blast.radius = 60;
		cam.AddComponent<AuMan>();
		op.counterAu = Sound(cam);
		op.gatherBonePos = Make("gather bone pos").transform;
		op.hudDisp = Make("hud").transform;

		GameObject dogGO = Make("dog", null, 6, 1.3f, 20, 20);
		var body = dogGO.AddComponent<Rigidbody>();
		body.useGravity = false;
		var ball = dogGO.AddComponent<SphereCollider>();
		ball.radius = 0.065f;
		dogGO.AddComponent<Animation>().length = 0.5f;
		dog = dogGO.AddComponent<Char>();
		dog.eatAu = Sound(dogGO); dog.hurtAu = Sound(dogGO); dog.runAu = Sound(dogGO); dog.duckAu = Sound(dogGO); dog.jumpAu = Sound(dogGO);
		dog.nomParticle = dogGO.AddComponent<ParticleEmitter>();
		dog.dust = dogGO.AddComponent<ParticleEmitter>();
		dog.characterMesh = dogGO.AddComponent<SkinnedMeshRenderer>();
		dog.collider = ball;
		dog.operatorr = op;
		dog.hearts = new[] { Animated(Make("heart")), Animated(Make("heart")), Animated(Make("heart")) };
		dog.meter = Label("meter");
		dog.maxSpeed = 70; dog.stuckSpeed = 5; dog.startRunSpeed = 30;
		dog.jumpForce = 25; dog.duckForce = 15; dog.gravityForce = 60; dog.pushForwardForce = 30;
		control.charr = op.character = dogGO;
		Make("cheat A");
		Make("cheat B");

		op.obstacle = Make("obstacle", null, 150, 80).AddComponent<Obstacle>();
		op.obstacle.mainCam = cam.transform;
		op.obstacle.lowMesh = Solid(Make("obstacle low", op.obstacle.transform, 0, 1, 2, 2), true);
		op.obstacle.highMesh = Hidden(Solid(Make("obstacle high", op.obstacle.transform, 0, 3.8f, 2, 4.4f), true));

		op.scores = Make("scores").AddComponent<Scores>();
		op.scores.scoreDisplay = Label("score");
		op.scores.gatherScoreDisplay = Label("gathered");
		op.scores.speedBonusDisplay = Animated(Make("speed bonus"));
		op.scores.packBonusDisplay = Animated(Make("pack bonus"));
		op.scores.kickBonusDisplay = Animated(Make("kick bonus"));
		op.scores.bonusTransform = Make("bonus", null, 300, -200).transform;
		op.scores.finalScorePos = Make("final score pos", null, 300, 200).transform;

		op.prizes = Make("prizes", null, 100, 80).AddComponent<Prizes>();
		op.prizes.mainCam = cam.transform;
		op.prizes.scores = op.scores;
		op.prizes.charr = dog;
		op.prizes.formationA = Formation(i => 1.3f);
		op.prizes.formationB = Formation(i => 1.3f + 3 * Mathf.Sin(i * Mathf.PI / 7));
		op.prizes.formationC = Formation(i => 5);
		op.prizes.formationD = Formation(i => 1.3f + i * 0.6f);
		op.prizes.formationE = Formation(i => i % 2 == 0 ? 1.3f : 4);
		op.prizes.bones = new Transform[8];
		op.prizes.boneComps = new Bone[8];
		for (int i = 0; i < 8; i++)
		{
			Bone bone = op.prizes.boneComps[i] = Solid(Make("dog bone", op.prizes.transform, i * 3, 1.3f), true).AddComponent<Bone>();
			bone.scores = op.scores;
			bone.prizes = op.prizes;
			op.prizes.bones[i] = bone.transform;
		}

		op.howToUI = Make("how to");
		var howTo = op.howToUI.AddComponent<HowTo>();
		howTo.label = op.howToUI.AddComponent<UILabel>();
		howTo.texts = new[] { "Release up to jump, twice in the air for a double jump.", "Release down to duck under high obstacles.", "Eat the bones; three hits end the run." };
		Make("next", op.howToUI.transform);
		Hidden(op.howToUI);

		gui.playMenu = Make("play menu");
		gui.highScoreDisp = Label("high score", gui.playMenu.transform);
		Make("website", gui.playMenu.transform);
		Make("quit", gui.playMenu.transform);
		Hidden(gui.playMenu);

		op.GameOverGui = Make("game over");
		Transform over = op.GameOverGui.transform;
		op.replayButt = Make("replay", over);
		op.replayButt.AddComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1);
		op.GOScoreDisp = Label("total", over);
		op.metterDisp = Label("metres", over);
		op.orgScoreDisp = Label("collected", over);
		Animated(op.metterDisp.gameObject);
		Animated(op.orgScoreDisp.gameObject);
		op.endCountingTrigger = Make("skip", over);
		op.socialScore = Make("social score", over).AddComponent<SocialScoreGUI>();
		op.socialScore.localTab = Hidden(Make("local tab", over));
		op.socialScore.localScoreDisp = Label("local score", op.socialScore.localTab.transform);
		op.socialScore.localBestDisp = Label("local best", op.socialScore.localTab.transform);
		op.socialScore.socialPanel = Hidden(Make("social panel", over));
		op.socialScore.socialScoreDisp = Label("social total", op.socialScore.socialPanel.transform);
		Hidden(op.GameOverGui);

		GameObject sky = Make("sky");
		timer = sky.AddComponent<Timer>();
		timer.skyBG = sky.AddComponent<UISprite>();
		timer.colDay = timer.skyBG.color = new Color(0.5f, 0.8f, 1);
		timer.colDusk = new Color(1, 0.5f, 0.3f);
		timer.colNight = new Color(0.05f, 0.05f, 0.2f);
		timer.colDawn = new Color(1, 0.7f, 0.5f);
		timer.sun = Make("sun", null, 0, 200, 60, 60);
		timer.moon = Make("moon", null, 500, 0, 60, 60);
		timer.starsGO = new[] { Hidden(Animated(Make("star"))), Hidden(Animated(Make("star"))), Hidden(Animated(Make("star"))) };
		timer.stars = new TweenScale[3];
		timer.clouds = new[] { Prop("cloud", Type.Cloud, body), Prop("cloud", Type.Cloud, body) };
		Prop("hill", Type.Hill, body);
		Prop("tree", Type.Tree, body);

		for (int i = 0; i < 2; i++)
		{
			GameObject drifter = Make("drifter", null, 40 + 20 * i, 30);
			drifter.AddComponent<Rigidbody>().useGravity = false;
			drifter.AddComponent<Drifter>();
		}
		GameObject shape = Make("shape", null, 10, 20);
		shape.AddComponent<RageSpline>().points.AddRange(new[] { new Vector3(0, 0), new Vector3(4, 0), new Vector3(4, 3), new Vector3(0, 3) });
		shape.AddComponent<Shake>().shakeSize = new Vector2(0.2f, 0.2f);
	}

	static SpriteProps Prop(string name, Type type, Rigidbody runner)
	{
		var prop = Make(name, null, 0, 0, 100, 50).AddComponent<SpriteProps>();
		prop.type = type;
		prop.minSpeed = 0.05f;
		prop.maxSpeed = 0.15f;
		prop.charr = runner;
		return prop;
	}
}
