// The scene table that the start builds in place of Unity's scene files: only the objects, names,
// tags, components and inspector values that the scripts look up. No art: blank textures of a size,
// one font, clips named after their use.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	static readonly Font font = new Font();
	static readonly Vector3 guiCameraPosition = new Vector3(0, 1000, 0);

	public static void Register()
	{
		Engine.scenes["StartScene"] = StartScene;
		Engine.scenes["IntroScene"] = IntroScene;
		Engine.scenes["MenuScene"] = MenuScene;
		Engine.scenes["GuestScene"] = GuestScene;
		Engine.scenes["GameScene"] = GameScene;
	}

	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	static AudioClip[] Clips(params string[] names) { return names.Select(n => new AudioClip(n)).ToArray(); }

	static AudioSource Sound(GameObject go, string clip = null)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		if (clip != null) source.clip = new AudioClip(clip);
		return source;
	}

	static GameObject Particles(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, x, y, z, parent);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static Animation Animated(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips) animation.AddClip(clip);
		return animation;
	}

	static Transform GuiCamera(bool controller)
	{
		GameObject cam = Obj("GUICamera", guiCameraPosition.x, guiCameraPosition.y, guiCameraPosition.z);
		cam.AddComponent<Camera>();
		if (controller)
		{
			cam.AddComponent<Gui3dControllerScript>().soundlist = Clips("click", "refused", "notInvited", "potionSwitch");
			Sound(cam);
		}
		return cam.transform;
	}

	// A GUI element placed by Gui3dScript: size in pixels, offsets in pixels from its alignment.
	static GameObject Gui(Transform cam, string name, string tag, int width, int height, int x, int y, string text, bool shown, int z = 0,
		Gui3dScript.xAlignmentOptions xAlignment = Gui3dScript.xAlignmentOptions.Center, Gui3dScript.yAlignmentOptions yAlignment = Gui3dScript.yAlignmentOptions.Center)
	{
		GameObject go = Obj(name, 0, 0, 0, cam);
		go.tag = tag;
		Gui3dScript gui = go.AddComponent<Gui3dScript>();
		// The texture has only a size and no image, unlike a texture imported into Unity.
		gui.guiElementTexture = new Texture(width, height);
		gui.xAlignment = xAlignment;
		gui.yAlignment = yAlignment;
		gui.x = x;
		gui.y = y;
		gui.z = z;
		gui.font = font;
		gui.text = text;
		gui.fontSize = 40;
		gui.fontColor = Color.white;
		go.AddComponent<MeshRenderer>().enabled = shown;
		go.AddComponent<BoxCollider>().enabled = shown;
		return go;
	}

	static void StartScene()
	{
		Obj("System").AddComponent<GlobalSettings>();
		Obj("KongregateAPI").AddComponent<KongregateAPI>();
		GameObject loader = Obj("Loader");
		loader.AddComponent<StartScript>().skin = new GUISkin();
		Sound(loader, "loaded");
	}

	static void IntroScene()
	{
		Transform cam = GuiCamera(false);
		Gui(cam, "IntroText", "Untagged", 900, 120, 0, -220, "", true);
		Animated(Obj("Troll", 0, -0.75f, -20), "Idle_01", "Idle_02", "Walk");
		Obj("MissWizard", -8, -0.75f, -24).AddComponent<Animator>();
		GameObject main = Obj("Main Camera", 0, 20, -60);
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		Obj("IntroScript").AddComponent<IntroScript>();
	}

	static void MenuScene()
	{
		Transform cam = GuiCamera(true);
		Gui(cam, "StartButton", "MainMenuButton", 240, 60, 0, 100, "Start", true);
		Gui(cam, "SettingsButton", "MainMenuButton", 240, 60, 0, 20, "Settings", true);
		Gui(cam, "CreditsButton", "MainMenuButton", 240, 60, 0, -60, "Credits", true);
		Gui(cam, "MoreButton", "MainMenuButton", 200, 60, -300, -220, "More Games", true);
		Gui(cam, "FacebookButton", "MainMenuButton", 60, 60, 0, -220, "f", true);
		Gui(cam, "TwitterButton", "MainMenuButton", 60, 60, 300, -220, "t", true);
		Gui(cam, "XButton", "XButton", 60, 60, 400, 240, "X", false);

		Gui(cam, "LevelFrame", "LevelStuff", 800, 480, 0, 0, "Choose a level", false, 5);
		Gui(cam, "ArrowLeftButton", "LevelStuff", 80, 80, -360, 0, "<", false);
		Gui(cam, "ArrowRightButton", "LevelStuff", 80, 80, 360, 0, ">", false);
		string[] layers = { "LevelButton", "LevelButtonLayer2", "LevelButtonLayer3", "LevelButtonLayer4" };
		for (int level = 1; level <= 24; level++)
		{
			int slot = (level - 1) % 6;
			Gui(cam, "LevelButton" + level, layers[(level - 1) / 6], 120, 100, (slot % 3 - 1) * 200, slot < 3 ? 100 : -80, level.ToString(), false);
		}
		for (int n = 1; n <= 18; n++)
		{
			int slot = (n - 1) / 3;
			GameObject diamond = Obj("diamond" + n, 0, 0, 0, cam);
			diamond.tag = "diamond";
			diamond.transform.position = guiCameraPosition + new Vector3(((slot % 3 - 1) * 200 + ((n - 1) % 3 - 1) * 30) / 300f, ((slot < 3 ? 100 : -80) - 70) / 300f, 1);
			diamond.transform.localScale = new Vector3(0.08f, 0.08f, 0);
			diamond.AddComponent<MeshRenderer>().enabled = false;
			diamond.AddComponent<BoxCollider>().enabled = false;
		}

		Gui(cam, "SettingsFrame", "Settings", 600, 420, 0, 0, "Music   Sound   Video: Low Normal High", false, 5);
		Gui(cam, "SettingsMusic", "Settings", 60, 60, -100, 100, "X", false);
		Gui(cam, "SettingsSound", "Settings", 60, 60, 100, 100, "X", false);
		Gui(cam, "SettingsVideoLow", "Settings", 60, 60, -150, -80, "", false);
		Gui(cam, "SettingsVideoNormal", "Settings", 60, 60, 0, -80, "", false);
		Gui(cam, "SettingsVideoHigh", "Settings", 60, 60, 150, -80, "X", false);
		Gui(cam, "CreditsFrame", "Credits", 600, 420, 0, 0, "A game by the studio", false, 5);

		GameObject world = Obj("World");
		Sound(world, "menuMusic");
		world.AddComponent<World>();
		GameObject gun = Obj("KonfettiGun", 0, 0, 20);
		gun.AddComponent<KonfettiGun>().soundlist = Clips("konfettiShot1", "konfettiShot2");
		Sound(gun);
		Particles("KonfettiShot1", gun.transform);
		Particles("KonfettiShot2", gun.transform);
		Particles("ExplosionGun", gun.transform);
		Obj("SkyDome").AddComponent<SkyDome>();
		GameObject cameraMan = Obj("CameraMan", 0, 0, -30);
		cameraMan.AddComponent<CameraShake>();
		Animated(cameraMan, "Idle_01");
		GameObject main = Obj("Main Camera", 0, 8, 0, Obj("Hips", 0, 1, 0, cameraMan.transform).transform);
		main.tag = "MainCamera";
		main.transform.rotation = Quaternion.Euler(10, 0, 0);
		main.AddComponent<Camera>();
		GameObject flyCam = Obj("FlyCam", 0, 10, -40);
		flyCam.AddComponent<Camera>();
		flyCam.AddComponent<FlyCam>();
	}

	static void GuestScene()
	{
		Transform cam = GuiCamera(true);
		Gui(cam, "NewGuestLabel", "Untagged", 600, 100, 0, 220, "A new guest!", false);
		string[] guests = { "Mr. Goblin", "Mr. Skeleton", "Mr. Knight", "Mr. Golem" };
		for (int i = 0; i < 4; i++) Gui(cam, "GuestFrame" + (i + 1), "Untagged", 500, 260, 0, 40, guests[i], false, 5);
		Gui(cam, "NotInvited", "Untagged", 300, 80, 0, -40, "NOT INVITED!", false);
		Gui(cam, "OkButton", "Untagged", 120, 60, 0, -200, "OK", false);
		foreach (string model in new[] { "Goblin", "Skeleton", "Knight", "Golem" }) Obj(model, 0, -0.75f, 10);
	}

	static void GameScene()
	{
		GameObject game = Obj("Game");
		game.AddComponent<GameController>();
		EnemyController enemies = game.AddComponent<EnemyController>();
		enemies.enemysPool = new[] { Enemy("Goblin", 3, 5), Enemy("Skeleton", 3, 5), Enemy("Knight", 3.5f, 5), Enemy("Golem", 4, 6) };
		enemies.stepTime = 8f;
		Sound(game, "partyEnd");

		Transform cam = GuiCamera(true);
		Gui(cam, "ShopFrame", "StartStuff", 800, 480, 0, 0, "Shop", true, 5);
		Gui(cam, "GoldLabel", "StartStuff", 300, 60, 0, 190, "Gold: 0", true);
		string[] items = { "Speed", "Paddle", "Ball" };
		string[] prices = { "5000", "7500", "15000" };
		for (int i = 0; i < 3; i++)
		{
			Gui(cam, items[i] + "Up1Label", "StartStuff", 60, 60, -100, 110 - 80 * i, "", true);
			Gui(cam, items[i] + "Up2Label", "StartStuff", 60, 60, 0, 110 - 80 * i, "", true);
			Gui(cam, items[i] + "CostLabel", "StartStuff", 160, 60, 150, 110 - 80 * i, prices[i], true);
		}
		Gui(cam, "BackButton", "StartStuff", 240, 60, -200, -180, "Back", true);
		Gui(cam, "StartGameButton", "StartStuff", 240, 60, 200, -180, "Start Game", true);

		Gui3dScript.xAlignmentOptions left = Gui3dScript.xAlignmentOptions.Left, right = Gui3dScript.xAlignmentOptions.Right;
		Gui3dScript.yAlignmentOptions top = Gui3dScript.yAlignmentOptions.Top, bottom = Gui3dScript.yAlignmentOptions.Bottom;
		Gui(cam, "HeartLabel", "GameGui", 100, 60, 10, -10, "3", false, 0, left, top);
		Gui(cam, "CoinLabel", "GameGui", 160, 60, -10, -10, "0", false, 0, right, top);
		Gui(cam, "PotionGreenLabelText", "GameGui", 80, 60, 10, 10, "0", false, 0, left, bottom);
		Gui(cam, "PotionBlueLabelText", "GameGui", 80, 60, 100, 10, "0", false, 0, left, bottom);
		Gui(cam, "PotionRedLabelText", "GameGui", 80, 60, 190, 10, "0", false, 0, left, bottom);
		Gui(cam, "GreenPotionIcon", "greenPotion", 60, 60, 20, 80, "", false, 0, left, bottom);
		Gui(cam, "BluePotionIcon", "bluePotion", 60, 60, 20, 80, "", false, 0, left, bottom);
		Gui(cam, "RedPotionIcon", "redPotion", 60, 60, 20, 80, "", false, 0, left, bottom);
		Gui(cam, "GameOverFrame", "GameOverFrame", 600, 200, 0, 100, "", false, 5);
		Gui(cam, "RetryLevelButton", "EndStuff", 200, 60, -220, -100, "Retry", false);
		Gui(cam, "ExitButton", "EndStuff", 200, 60, 0, -100, "Exit", false);
		Gui(cam, "NextLevelButton", "Untagged", 200, 60, 220, -100, "Next", false);

		GameObject ball = Obj("Ball", 0, 0.4f, -17);
		ball.tag = "Ball";
		ball.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		Sound(ball);
		ball.AddComponent<Ball>().soundlist = Clips("ballRoll", "ballExplode", "ballFire");
		Obj("BuckyBall", 0, 0, 0, ball.transform);
		Obj("SpikeBall", 0, 0, 0, ball.transform);
		Particles("Fire", ball.transform);
		Obj("WoodenBallReal", 0, 0, 0, ball.transform);

		GameObject paddle = Obj("TreeTrunkPaddle", 0, 0.4f, -19);
		paddle.transform.localScale = new Vector3(12, 3, 1);
		paddle.AddComponent<BoxCollider>();
		paddle.AddComponent<Paddle>();
		Wall("WallLeft", -42, 5, 4, 80);
		Wall("WallRight", 42, 5, 4, 80);
		Wall("BackWall", 0, 38, 88, 4);

		GameObject troll = Obj("Troll", 0, -0.75f, -21);
		troll.AddComponent<Troll>();
		Animated(troll, "Idle_01", "Idle_02", "Walk");
		GameObject wizard = Obj("MissWizard", -8, -0.75f, -24);
		wizard.AddComponent<Animator>();
		Sound(wizard);
		wizard.AddComponent<MissWizard>().soundlist = Clips("spellCast", "spellSparkle", "fireBurst1", "fireBurst2");
		Particles("Spell", wizard.transform);
		Obj("Guest01", -12, -0.75f, -27).AddComponent<Guest>();
		Obj("Guest02", 0, -0.75f, -29).AddComponent<Guest>();
		Obj("Guest03", 12, -0.75f, -27).AddComponent<Guest>();
		Obj("Enemys");
		foreach (string effect in new[] { "Konfetti", "Konfetti2", "Explosion", "ExplosionMagic", "Fire1", "Fire2", "Fire3", "Fire Wave", "Cyclone1", "Cyclone2", "Cyclone3", "Fog Flow" })
			Particles(effect);

		GameObject main = Obj("Main Camera", 0, 30, -45);
		main.tag = "MainCamera";
		main.transform.rotation = Quaternion.Euler(35, 0, 0);
		main.AddComponent<Camera>();
		main.AddComponent<SmoothCamera>();
		Obj("SkyDome").AddComponent<SkyDome>();
	}

	static void Wall(string name, float x, float z, float width, float depth)
	{
		GameObject wall = Obj(name, x, 0, z);
		wall.transform.localScale = new Vector3(width, 10, depth);
		wall.AddComponent<BoxCollider>();
	}

	static MeshRenderer Mesh(string path, Transform root)
	{
		Transform parent = root;
		GameObject go = null;
		foreach (string part in path.Split('/'))
		{
			go = parent.Find(part) != null ? parent.Find(part).gameObject : Obj(part, 0, 0, 0, parent);
			parent = go.transform;
		}
		return go.AddComponent<MeshRenderer>();
	}

	// An enemy prefab, in no scene: the box the size of its scale, its script, and the children its
	// Awake finds.
	static GameObject Enemy(string name, float size, int clips)
	{
		return Engine.Prefab(() =>
		{
			GameObject enemy = Obj(name);
			enemy.transform.localScale = new Vector3(size, size, 2);
			enemy.AddComponent<Animator>();
			Sound(enemy);
			enemy.AddComponent<BoxCollider>();
			// Each clip carries only a name, the lower-case enemy name, "Sound" and an index: for
			// Goblin with 5 clips, goblinSound1 to goblinSound5. A Unity AudioClip would also hold
			// the sound data.
			AudioClip[] sounds = Clips(Enumerable.Range(1, clips).Select(i => name.ToLower() + "Sound" + i).ToArray());
			Transform t = enemy.transform;
			Particles("Holy Blast", t);
			foreach (string potion in new[] { "GreenPotion", "BluePotion", "RedPotion" })
			{
				GameObject p = Particles(potion, t);
				p.transform.localScale = new Vector3(0.5f, 0.5f, 0.75f);
				p.AddComponent<MeshRenderer>();
				p.AddComponent<BoxCollider>().isTrigger = true;
				Sound(p);
				p.AddComponent<Potion>().pickUpSound = new AudioClip("potionPickUp");
			}
			switch (name)
			{
				case "Goblin":
					enemy.AddComponent<Goblin>().soundlist = sounds;
					Mesh("mesh", t);
					Mesh("BN_RightHand/Sword", t);
					MeshRenderer torch = Mesh("BN_LeftHand/Torch", t);
					torch.transform.localPosition = new Vector3(0.5f, 0, 0.6f);
					torch.transform.localScale = new Vector3(0.4f, 0.4f, 0.6f);
					torch.gameObject.AddComponent<BoxCollider>().isTrigger = true;
					torch.gameObject.AddComponent<Torch>();
					Particles("Flame", torch.transform);
					torch.gameObject.SetActive(false);
					break;
				case "Skeleton":
					enemy.AddComponent<Skeleton>().soundlist = sounds;
					Mesh("skeleton", t).materials = new[] { new Material(), new Material() };
					Mesh("R_Hand/Sword", t);
					break;
				case "Knight":
					enemy.AddComponent<Knight>().soundlist = sounds;
					Mesh("Body_Low", t);
					Mesh("Bip001 R Hand/Sword", t);
					break;
				default:
					enemy.AddComponent<Golem>().soundlist = sounds;
					Particles("Holy Blast 2", t);
					Mesh("Ice Golem", t);
					Mesh("Bip001 R Hand/Sword", t);
					break;
			}
			return enemy;
		});
	}
}
