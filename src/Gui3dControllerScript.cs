/*
 * Drives a clickable 3D interface attached to a camera across the menu, guest-intro and game
 * scenes: each Fire1 press casts a ray from this camera through the mouse position and acts on the
 * name or tag of the collider it hits. Most actions fade groups of this object's direct children
 * in or out through their Gui3dScript coroutines, play a clip from soundlist, and read or write
 * persistent state in the GlobalSettings component on the System object. Awake looks up scene
 * objects by name according to the loaded scene, Start prepares that scene's interface, and Update
 * handles input. Menu navigation keeps arrowIndex as the visible page of six levels, scene changes
 * run through short delay coroutines so fades can play first, and the shop methods deduct gold and
 * push new values to the paddle and ball.
 */
using UnityEngine;
using System.Collections;

public class Gui3dControllerScript : MonoBehaviour {
	
	// Assign the needed sound prefabs
	public AudioClip[] soundlist;

	/// <summary>
	/// Looked up in Awake and read by most handlers for the sound and music flags, the current
	/// level, per-level scores, upgrade tiers and gold. Changes made through it persist once
	/// SaveItAll is called.
	/// </summary>
	private GlobalSettings globalSettings;

	/// <summary>
	/// Set only in MenuScene, and only when a World object exists; its audio source carries the
	/// menu music that the music toggle stops and starts.
	/// </summary>
	private World world;
	/// <summary>
	/// Found in any scene that has a Game object. The Fire2 check in Update, StartBuffer and
	/// SwitchPotion call it, so the game scene depends on it.
	/// </summary>
	private GameController gameController;
	/// <summary>
	/// Looked up only in GameScene and left null in the other scenes; the Fire2 check and the ball
	/// upgrades read it, and the paddle below is used the same way by the speed and paddle
	/// upgrades.
	/// </summary>
	private Ball ball;
	private Paddle paddle;

	/// <summary>
	/// Guest characters exist only in GuestScene; Awake hides all four, and GuestPresentation shows
	/// the one that matches the current level.
	/// </summary>
	private GameObject goblin;
	private GameObject skeleton;
	private GameObject knight;
	private GameObject golem;

	/// <summary>
	/// The camera on this same object. Every click ray is cast through it, so the interface
	/// children need colliders for that camera to hit.
	/// </summary>
	private Camera guiCamera;
	private GameObject guiContainer;

	private bool soundOn = true;
	private bool musicOn = true;
	/// <summary>
	/// Written by the three video buttons: 1 for low, 0 for normal and 2 for high. The starting
	/// value matches the high option.
	/// </summary>
	private int videoSettings = 2;

	/// <summary>
	/// Visible page of level buttons, from 0 to 3. Page p covers levels 6p+1 to 6p+6, so page 2
	/// holds levels 13 to 18. The arrow handlers move it one step and clamp it to that range.
	/// </summary>
	private int arrowIndex = 0;

	/// <summary>
	/// While true, the click handlers other than OkButton ignore input, and so does potion
	/// switching on Fire2.
	/// </summary>
	[HideInInspector] public bool inTransition = false;
	/// <summary>
	/// Selected potion, cycling through 0, 1 and 2; the green, blue and red potion icons show the
	/// matching choice.
	/// </summary>
	private int potionIndex = 0;


	/// <summary>
	/// Runs before any Start, so the references are ready when Start and Update need them. Each
	/// optional lookup checks the scene name and that the object exists, so a missing object leaves
	/// its field null.
	/// </summary>
	void Awake() {

		globalSettings = GameObject.Find("System").GetComponent<GlobalSettings>();

		if(GameObject.Find("Game")) {
			gameController = GameObject.Find("Game").GetComponent<GameController>();
		}
		if(Application.loadedLevelName == "GameScene" && GameObject.Find("Ball")) {
			ball = GameObject.Find("Ball").GetComponent<Ball>();
		}
		if(Application.loadedLevelName == "GameScene" && GameObject.Find("TreeTrunkPaddle")) {
			paddle = GameObject.Find("TreeTrunkPaddle").GetComponent<Paddle>();
		}
		// GameObject.Find sees only active objects, so each guest is found while still active and
		// the reference is kept before it is hidden. Hiding it first would make a later lookup
		// fail.
		if(Application.loadedLevelName == "GuestScene" && GameObject.Find("Goblin")) {
			goblin = GameObject.Find("Goblin");
			goblin.SetActive(false);
		}
		if(Application.loadedLevelName == "GuestScene" && GameObject.Find("Skeleton")) {
			skeleton = GameObject.Find("Skeleton");
			skeleton.SetActive(false);
		}
		if(Application.loadedLevelName == "GuestScene" && GameObject.Find("Knight")) {
			knight = GameObject.Find("Knight");
			knight.SetActive(false);
		}
		if(Application.loadedLevelName == "GuestScene" && GameObject.Find("Golem")) {
			golem = GameObject.Find("Golem");
			golem.SetActive(false);
		}
		if(Application.loadedLevelName == "MenuScene" && GameObject.Find("World")) {
			world = GameObject.Find("World").GetComponent<World>();
		}
	}


	/// <summary>
	/// Caches the click camera. In GuestScene it starts the intro sequence. In MenuScene it sets
	/// the sound and music checkboxes from the saved flags, so they match before any click.
	/// </summary>
	void Start() {
	
		guiCamera = transform.GetComponent<Camera>();

		if(Application.loadedLevelName == "GuestScene") {
			StartCoroutine(GuestPresentation());
		}
		if(Application.loadedLevelName == "MenuScene") {
			// Only direct children are visited. A toggle shows "X" when its flag is on and an
			// empty string when it is off, the same text the click handlers write.
			foreach(Transform child in transform) {
				if(child.name == "SettingsSound" && globalSettings.GetSoundOn()) {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "SettingsSound" && !globalSettings.GetSoundOn()) {
					child.GetComponent<Gui3dScript>().SetText("");
				}
				if(child.name == "SettingsMusic" && globalSettings.GetMusicOn()) {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "SettingsMusic" && !globalSettings.GetMusicOn()) {
					child.GetComponent<Gui3dScript>().SetText("");
				}
			}
		}
	}


	void Update() {
	
		// Potion switching works only in GameScene after the ball has started and before game
		// over. The test reads gameController and ball, so both must have been found in that
		// scene.
		if(Application.loadedLevelName == "GameScene" && Input.GetButtonDown("Fire2") && !inTransition && !gameController.GetGameOver() && ball.started){
			SwitchPotion();
		}
		// The clicked element is identified only by its name or tag. The handlers below are
		// separate ifs rather than an else chain, so every branch whose test matches the hit runs.
		if(Input.GetButtonDown("Fire1")) {
			RaycastHit hit;
			if (Physics.Raycast(guiCamera.ScreenPointToRay(Input.mousePosition), out hit)) {
           		// Opening level selection hides the main menu buttons and shows the level group,
           		// the close button and the level page that arrowIndex points to. It then lights
           		// the diamonds earned on that page.
           		if(hit.transform.name == "StartButton" && !inTransition) {
           			foreach(Transform child in transform) {
						if(child.tag == "MainMenuButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelStuff" || child.tag == "XButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						// Only the layer matching arrowIndex fades in, so reopening the level view
						// returns to the page that was last shown.
						if(child.tag == "LevelButton" && arrowIndex == 0) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer2" && arrowIndex == 1) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer3" && arrowIndex == 2) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer4" && arrowIndex == 3) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					Diamonds();
				}
				// Settings and Credits use the same swap: main menu buttons fade out while the
				// chosen group and the close button fade in over 0.3 s.
				if(hit.transform.name == "SettingsButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "MainMenuButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "Settings" || child.tag == "XButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
				}
				if(hit.transform.name == "CreditsButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "MainMenuButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "Credits" || child.tag == "XButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
				}
				// The link buttons change no state. They play the click and open an external page,
				// and the last one also calls a script in the hosting web page to open a window.
				if(hit.transform.name == "MoreButton" && !inTransition) {
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					Application.OpenURL("http://www.gamestudio.example");
				}
				if(hit.transform.name == "FacebookButton" && !inTransition) {
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					Application.OpenURL("https://www.facebook.com/examplestudio");
				}
				if(hit.transform.name == "TwitterButton" && !inTransition) {
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					Application.OpenURL("https://twitter.com/@examplestudio");
					Application.ExternalCall("window.open('https://twitter.com/@examplestudio','Window title')");
				}
				// Moves from page arrowIndex to the next one. The tests read the page being left,
				// so the index changes only after the loop. For example, at 0 the second layer
				// fades in, the first fades out, and the index becomes 1. At page 3 no test
				// matches and the clamp keeps the index at 3.
				if(hit.transform.name == "ArrowRightButton" && !inTransition) {
					// Diamonds are hidden first because the same diamond1 to diamond18 objects are
					// reused on every page. Diamonds() then re-enables the ones earned on the new
					// page.
					ResetDiamonds();
					foreach(Transform child in transform) {
						if(child.tag == "LevelButtonLayer2" && arrowIndex == 0) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButton" && arrowIndex == 0) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelButtonLayer3" && arrowIndex == 1) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer2" && arrowIndex == 1) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelButtonLayer4" && arrowIndex == 2) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer3" && arrowIndex == 2) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					arrowIndex++;
					if(arrowIndex > 3) {
						arrowIndex = 3;
					}
					Diamonds();
				}
				// Mirrors the right arrow. For example, at page 2 the third layer fades out, the
				// second fades in, and the index becomes 1. At page 0 nothing fades and the index
				// is clamped back to 0.
				if(hit.transform.name == "ArrowLeftButton" && !inTransition) {
					ResetDiamonds();
					foreach(Transform child in transform) {
						if(child.tag == "LevelButtonLayer2" && arrowIndex == 1) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelButton" && arrowIndex == 1) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer3" && arrowIndex == 2) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelButtonLayer2" && arrowIndex == 2) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.tag == "LevelButtonLayer4" && arrowIndex == 3) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "LevelButtonLayer3" && arrowIndex == 3) {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					arrowIndex--;
					if(arrowIndex < 0) {
						arrowIndex = 0;
					}
					Diamonds();
				}
				// Close any settings or level group
				if(hit.transform.name == "XButton" && !inTransition) {
					ResetDiamonds();
					foreach(Transform child in transform) {
						if(child.tag == "MainMenuButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
						if(child.collider.enabled) {
							if(child.tag == "LevelButton" || child.tag == "LevelButtonLayer2" || child.tag == "LevelButtonLayer3" || child.tag == "LevelButtonLayer4" || child.tag == "LevelStuff" || child.tag == "XButton" || child.tag == "Settings" || child.tag == "Credits") {
								foreach(Transform child2 in child) {
									if(child2.tag == "LevelButton" || child2.tag == "LevelButtonLayer2" || child2.tag == "LevelButtonLayer3" || child2.tag == "LevelButtonLayer4") {
										StartCoroutine(child2.GetComponent<Gui3dScript>().FadeOut(0.3f));
									}
								}
								StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
							}
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
				}
				// Levels
				if(hit.transform.name.Contains("LevelButton") && hit.transform.name != "NextLevelButton" && hit.transform.name != "RetryLevelButton" && !inTransition) {
					bool allIsWell = false;
					string subString = hit.transform.name;
					// Tries every level from 1 to 24 against the name's suffix, so the only i that
					// matches sets the current level before any scene loads.
					for(int i = 1; i < 25; i++) {
						if((i < 10 && subString.Substring(subString.Length - 2, 2) == "n" + i.ToString()) || (i >= 10 && subString.Substring(subString.Length - 2, 2) == i.ToString())) {
							globalSettings.SetCurrentLevel(i);
							bool normal = true;
							// Levels 1, 4, 8 and 12 open GuestScene the first time they are chosen
							// instead of the game. The intro flag is set to 1 before loading, so
							// the intro plays only once. Levels 4, 8 and 12 also need a score
							// above zero on the level before.
							if(i == 1 && globalSettings.introGoblin == 0) {
								if(globalSettings.GetSoundOn()) {
									audio.PlayOneShot(soundlist[0]);
								}
								allIsWell = true;
								normal = false;
								globalSettings.introGoblin = 1;
								Application.LoadLevel("GuestScene");
							}
							if(i == 4 && globalSettings.introSkeleton == 0 && globalSettings.GetLevel(3) > 0) {
								if(globalSettings.GetSoundOn()) {
									audio.PlayOneShot(soundlist[0]);
								}
								allIsWell = true;
								normal = false;
								globalSettings.introSkeleton = 1;
								Application.LoadLevel("GuestScene");
							}
							if(i == 8 && globalSettings.introKnight == 0 && globalSettings.GetLevel(7) > 0) {
								if(globalSettings.GetSoundOn()) {
									audio.PlayOneShot(soundlist[0]);
								}
								allIsWell = true;
								normal = false;
								globalSettings.introKnight = 1;
								Application.LoadLevel("GuestScene");
							}
							if(i == 12 && globalSettings.introGolem == 0 && globalSettings.GetLevel(11) > 0) {
								if(globalSettings.GetSoundOn()) {
									audio.PlayOneShot(soundlist[0]);
								}
								allIsWell = true;
								normal = false;
								globalSettings.introGolem = 1;
								Application.LoadLevel("GuestScene");
							}
							// With no intro, a level loads only if the previous level has a score
							// above zero, or if it is level 1. For example, level 5 with
							// GetLevel(4) == 0 loads nothing, and level 4 with its intro pending
							// but GetLevel(3) == 0 reaches this check and is refused too.
							if(normal) {
								if(i != 1 && globalSettings.GetLevel(i - 1) > 0) {
									if(globalSettings.GetSoundOn()) {
										audio.PlayOneShot(soundlist[0]);
									}
									allIsWell = true;
									Application.LoadLevel("GameScene");
								}
								else if(i == 1) {
									if(globalSettings.GetSoundOn()) {
										audio.PlayOneShot(soundlist[0]);
									}
									allIsWell = true;
									Application.LoadLevel("GameScene");
								}
							}
						}
					}
					// allIsWell is still false when no level loaded, either because the suffix
					// matched no level or because the level is locked. The player then hears the
					// refusal sound.
					if(globalSettings.GetSoundOn() && !allIsWell) {
						audio.PlayOneShot(soundlist[1]);
					}
				}
				// Settings
				if(hit.transform.name == "SettingsMusic" && !inTransition) {
					if(globalSettings.GetMusicOn()) {
						hit.transform.GetComponent<Gui3dScript>().SetText("");
						globalSettings.SetMusicOn(false);
						if(world) {
							world.audio.Stop();
						}
					}
					else {
						hit.transform.GetComponent<Gui3dScript>().SetText("X");
						globalSettings.SetMusicOn(true);
						if(world) {
							world.audio.Play();
						}
					}

					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
				}
				
				// Flips the sound flag, updates the checkbox and saves at once. The click that
				// follows reads the new flag, so it plays only when sound has just been turned on.
				if(hit.transform.name == "SettingsSound" && !inTransition) {
					if(globalSettings.GetSoundOn()) {
						hit.transform.GetComponent<Gui3dScript>().SetText("");
						globalSettings.SetSoundOn(false);
						globalSettings.SaveItAll();
					}
					else {
						hit.transform.GetComponent<Gui3dScript>().SetText("X");
						globalSettings.SetSoundOn(true);
						globalSettings.SaveItAll();
					}
					
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
				}
				
				// The three video buttons act as radio buttons: the clicked one gets "X" and its
				// two siblings are cleared. videoSettings is written inside the loop, so it
				// changes only when one of those sibling children exists.
				if(hit.transform.name == "SettingsVideoLow" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.name == "SettingsVideoNormal" || child.name == "SettingsVideoHigh") {
							child.GetComponent<Gui3dScript>().SetText("");
							videoSettings = 1;
						}
					}
					
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					hit.transform.GetComponent<Gui3dScript>().SetText("X");
				}
				
				if(hit.transform.name == "SettingsVideoNormal" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.name == "SettingsVideoLow" || child.name == "SettingsVideoHigh") {
							child.GetComponent<Gui3dScript>().SetText("");
							videoSettings = 0;
						}
					}
					
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					hit.transform.GetComponent<Gui3dScript>().SetText("X");
				}
				
				if(hit.transform.name == "SettingsVideoHigh" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.name == "SettingsVideoLow" || child.name == "SettingsVideoNormal") {
							child.GetComponent<Gui3dScript>().SetText("");
							videoSettings = 2;
						}
					}
					
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					hit.transform.GetComponent<Gui3dScript>().SetText("X");
				}
				// Start Game Button
				if(hit.transform.name == "StartGameButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "StartStuff") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
						if(child.tag == "GameGui" || child.tag == "greenPotion") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(StartBuffer());
					Screen.lockCursor = true;
				}
				// Back fades out the start overlay, then returns to the menu after the 0.3 s delay
				// in BackToMenu.
				if(hit.transform.name == "BackButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "StartStuff") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(BackToMenu());
				}
				// Exit, Next and Retry all first fade out the end-of-level group, the result frame
				// and the next button. They differ only in which delay coroutine then picks the
				// scene.
				if(hit.transform.name == "ExitButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "EndStuff" || child.tag == "GameOverFrame" || child.name == "NextLevelButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(BackToMenu());
				}
				if(hit.transform.name == "NextLevelButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "EndStuff" || child.tag == "GameOverFrame" || child.name == "NextLevelButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(NextLevel());
				}
				if(hit.transform.name == "RetryLevelButton" && !inTransition) {
					foreach(Transform child in transform) {
						if(child.tag == "EndStuff" || child.tag == "GameOverFrame" || child.name == "NextLevelButton") {
							StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
						}
					}
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(RetryLevel());
				}

				// Each shop row has two labels that buy tiers 1 and 2. The upgrade methods check
				// the tier and the gold themselves and play the refusal sound when the purchase is
				// not allowed.
				if(hit.transform.name == "SpeedUp1Label" && !inTransition) {
					UpgradeSpeedOne();
				}
				if(hit.transform.name == "SpeedUp2Label" && !inTransition) {
					UpgradeSpeedTwo();
				}
				if(hit.transform.name == "PaddleUp1Label" && !inTransition) {
					UpgradePaddleOne();
				}
				if(hit.transform.name == "PaddleUp2Label" && !inTransition) {
					UpgradePaddleTwo();
				}
				if(hit.transform.name == "BallUp1Label" && !inTransition) {
					UpgradeBallOne();
				}
				if(hit.transform.name == "BallUp2Label" && !inTransition) {
					UpgradeBallTwo();
				}
				// Ends the guest intro by loading GameScene for the level that was set before
				// GuestScene was loaded. This is the only click handler that does not check
				// inTransition.
				if(hit.transform.name == "OkButton") {
					if(globalSettings.GetSoundOn()) {
						audio.PlayOneShot(soundlist[0]);
					}
					StartCoroutine(RetryLevel());
				}
			}
		}
	}

	/// <summary>
	/// The 0.1 s delay means the game is flagged as started one tenth of a second after the Start
	/// Game click, not during the same frame.
	/// </summary>
	private IEnumerator StartBuffer() {
		yield return new WaitForSeconds(0.1f);
		gameController.SetGameStarted(true);
	}

	/// <summary>
	/// The 0.3 s wait matches the fade-outs started just before, so they can finish before the menu
	/// scene replaces this one.
	/// </summary>
	private IEnumerator BackToMenu() {
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel("MenuScene");
	}

	/// <summary>
	/// Moves the current level forward by one and wraps 24 back to 1, then applies the intro rules
	/// used by level selection without checking the previous level's score. For example, after
	/// level 3 with introSkeleton at 0, the current level becomes 4 and GuestScene opens. After
	/// level 11 with introGolem at 1, GameScene loads level 12.
	/// </summary>
	private IEnumerator NextLevel() {
		yield return new WaitForSeconds(0.3f);
		globalSettings.SetCurrentLevel(globalSettings.GetCurrentLevel() + 1);
		if(globalSettings.GetCurrentLevel() > 24) {
			globalSettings.SetCurrentLevel(1);
		}
		int current = globalSettings.GetCurrentLevel();
		bool normal = true;
		// current has a single value, so at most one intro branch can fire. normal stays true and
		// picks GameScene when none does.
		if(current == 1 && globalSettings.introGoblin == 0) {
			normal = false;
			globalSettings.introGoblin = 1;
			Application.LoadLevel("GuestScene");
		}
		if(current == 4 && globalSettings.introSkeleton == 0) {
			normal = false;
			globalSettings.introSkeleton = 1;
			Application.LoadLevel("GuestScene");
		}
		if(current == 8 && globalSettings.introKnight == 0) {
			normal = false;
			globalSettings.introKnight = 1;
			Application.LoadLevel("GuestScene");
		}
		if(current == 12 && globalSettings.introGolem == 0) {
			normal = false;
			globalSettings.introGolem = 1;
			Application.LoadLevel("GuestScene");
		}
		if(normal) {
			Application.LoadLevel("GameScene");
		}
	}

	/// <summary>
	/// Reloads GameScene without touching the current level, so the same level starts again after
	/// 0.1 s.
	/// </summary>
	private IEnumerator RetryLevel() {
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel("GameScene");
	}


	/// <summary>
	/// Shown when a level is won. The in-game interface and all three potion icons fade out, the
	/// result frame shows the given text at size 65, and the Next and Exit buttons fade in. On
	/// level 24 the Next button reads "Party is over", and clicking it wraps to level 1 through
	/// NextLevel.
	/// </summary>
	public void LevelCompletedFade(string text) {
		foreach(Transform child in transform) {
			if(child.tag == "GameGui" || child.tag == "greenPotion" || child.tag == "bluePotion" || child.tag == "redPotion") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
			}
			if(child.tag == "GameOverFrame") {
				child.GetComponent<Gui3dScript>().SetTextSize(65);
				child.GetComponent<Gui3dScript>().SetText(text);
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
			}
			if(child.name == "NextLevelButton" || child.name == "ExitButton") {
				if(child.name == "NextLevelButton" && globalSettings.GetCurrentLevel() == 24) {
					child.GetComponent<Gui3dScript>().SetTextSize(65);
					child.GetComponent<Gui3dScript>().SetText("Party is over");
				}
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
			}
		}
	}

	/// <summary>
	/// Shown on defeat. Like the win screen, it hides the in-game interface and potions, but it
	/// fades in the EndStuff group instead of the Next and Exit buttons. The frame text is set to
	/// size 65 only for "Party Crashed"; other texts keep the frame's current size.
	/// </summary>
	public void GameOverFade(string text) {
		foreach(Transform child in transform) {
			if(child.tag == "GameGui" || child.tag == "greenPotion" || child.tag == "bluePotion" || child.tag == "redPotion") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.3f));
			}
			if(child.tag == "GameOverFrame") {
				if(text == "Party Crashed") {
					child.GetComponent<Gui3dScript>().SetTextSize(65);
				}
				child.GetComponent<Gui3dScript>().SetText(text);
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
			}
			if(child.tag == "EndStuff") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.3f));
			}
		}
	}

	/// <summary>
	/// Brings the shop labels in line with the saved tiers. The order of the cost checks matters: a
	/// tier above 0 writes the next price, and a tier above 1 then overwrites it. For example,
	/// speed tier 2 writes "10000" and then "-max-". At tier 0 the labels keep their scene text.
	/// Gold appears twice, once with a "Gold: " prefix and once as a bare number.
	/// </summary>
	public void OpenShop() {
		foreach(Transform child in transform) {
			if(child.name == "SpeedUp1Label" && globalSettings.GetSpeedUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "SpeedUp2Label" && globalSettings.GetSpeedUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "SpeedCostLabel" && globalSettings.GetSpeedUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("10000");
			}
			if(child.name == "SpeedCostLabel" && globalSettings.GetSpeedUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("-max-");
			}
			if(child.name == "PaddleUp1Label" && globalSettings.GetPaddleUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "PaddleUp2Label" && globalSettings.GetPaddleUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "PaddleCostLabel" && globalSettings.GetPaddleUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("15000");
			}
			if(child.name == "PaddleCostLabel" && globalSettings.GetPaddleUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("-max-");
			}
			if(child.name == "BallUp1Label" && globalSettings.GetBallUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "BallUp2Label" && globalSettings.GetBallUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("X");
			}
			if(child.name == "BallCostLabel" && globalSettings.GetBallUpgrade() > 0) {
				child.GetComponent<Gui3dScript>().SetText("30000");
			}
			if(child.name == "BallCostLabel" && globalSettings.GetBallUpgrade() > 1) {
				child.GetComponent<Gui3dScript>().SetText("-max-");
			}
			if(child.name == "GoldLabel") {
				Gui3dScript label = child.GetComponent<Gui3dScript>();
				label.SetText("Gold: " + globalSettings.GetGold());
			}
			if(child.name == "CoinLabel") {
				Gui3dScript label = child.GetComponent<Gui3dScript>();
				label.SetText(globalSettings.GetGold().ToString());
			}
		}
	}

	/// <summary>
	/// Buys speed tier 1 for 5000 gold, only from tier 0. For example, 6000 gold drops to 1000, the
	/// paddle speed becomes 20, the labels are refreshed and everything is saved. Too little gold
	/// or a tier already bought plays the refusal sound instead. paddle must have been found, which
	/// holds only in GameScene.
	/// </summary>
	void UpgradeSpeedOne() {
		if(globalSettings.GetSpeedUpgrade() == 0 && globalSettings.GetGold() >= 5000) {
			globalSettings.SetGold(globalSettings.GetGold() - 5000);
			globalSettings.SetSpeedUpgrade(1);
			foreach(Transform child in transform) {
				if(child.name == "SpeedUp1Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "SpeedCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("10000");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			paddle.SetSpeed(20.0f);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	/// <summary>
	/// Buys speed tier 2 for 10000 gold and needs exactly tier 1, so clicking the second label
	/// first is refused. The paddle speed rises to 25, and the cost label switches to "-max-".
	/// </summary>
	void UpgradeSpeedTwo() {
		if(globalSettings.GetSpeedUpgrade() == 1 && globalSettings.GetGold() >= 10000) {
			globalSettings.SetGold(globalSettings.GetGold() - 10000);
			globalSettings.SetSpeedUpgrade(2);
			foreach(Transform child in transform) {
				if(child.name == "SpeedUp2Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "SpeedCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("-max-");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			paddle.SetSpeed(25.0f);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	/// <summary>
	/// Buys paddle tier 1 for 7500 gold. The scale is computed after the tier is saved, so it uses
	/// the new tier: 1 × 1.5 + 12 = 13.5.
	/// </summary>
	void UpgradePaddleOne() {
		if(globalSettings.GetPaddleUpgrade() == 0 && globalSettings.GetGold() >= 7500) {
			globalSettings.SetGold(globalSettings.GetGold() - 7500);
			globalSettings.SetPaddleUpgrade(1);
			foreach(Transform child in transform) {
				if(child.name == "PaddleUp1Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "PaddleCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("15000");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			paddle.SetPaddleScale(globalSettings.GetPaddleUpgrade() * 1.5f + 12.0f);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	/// <summary>
	/// Buys paddle tier 2 for 15000 gold, from tier 1 only. With the same formula the scale becomes
	/// 2 × 1.5 + 12 = 15.0.
	/// </summary>
	void UpgradePaddleTwo() {
		if(globalSettings.GetPaddleUpgrade() == 1 && globalSettings.GetGold() >= 15000) {
			globalSettings.SetGold(globalSettings.GetGold() - 15000);
			globalSettings.SetPaddleUpgrade(2);
			foreach(Transform child in transform) {
				if(child.name == "PaddleUp2Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "PaddleCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("-max-");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			paddle.SetPaddleScale(globalSettings.GetPaddleUpgrade() * 1.5f + 12.0f);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	/// <summary>
	/// Buys ball tier 1 for 15000 gold from tier 0, sets the ball to level 1 and shows the tier-2
	/// price of 30000.
	/// </summary>
	void UpgradeBallOne() {
		if(globalSettings.GetBallUpgrade() == 0 && globalSettings.GetGold() >= 15000) {
			globalSettings.SetGold(globalSettings.GetGold() - 15000);
			globalSettings.SetBallUpgrade(1);
			foreach(Transform child in transform) {
				if(child.name == "BallUp1Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "BallCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("30000");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			ball.SetBallLevel(1);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	/// <summary>
	/// Buys ball tier 2 for 30000 gold from tier 1 only, sets the ball to level 2 and marks the
	/// cost label "-max-".
	/// </summary>
	void UpgradeBallTwo() {
		if(globalSettings.GetBallUpgrade() == 1 && globalSettings.GetGold() >= 30000) {
			globalSettings.SetGold(globalSettings.GetGold() - 30000);
			globalSettings.SetBallUpgrade(2);
			foreach(Transform child in transform) {
				if(child.name == "BallUp2Label") {
					child.GetComponent<Gui3dScript>().SetText("X");
				}
				if(child.name == "BallCostLabel") {
					child.GetComponent<Gui3dScript>().SetText("-max-");
				}
				if(child.name == "GoldLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText("Gold: " + globalSettings.GetGold());
				}
				if(child.name == "CoinLabel") {
					Gui3dScript label = child.GetComponent<Gui3dScript>();
					label.SetText(globalSettings.GetGold().ToString());
				}
			}
			ball.SetBallLevel(2);
			if(globalSettings.GetSoundOn()) {
				audio.PlayOneShot(soundlist[0]);
			}
			globalSettings.SaveItAll();
		}
		else if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[1]);
		}
	}

	// Intro for when a new guest is about to come
	private IEnumerator GuestPresentation() {
		if(globalSettings.GetCurrentLevel() == 1) {
			goblin.SetActive(true);
		}
		else if(globalSettings.GetCurrentLevel() == 4) {
			skeleton.SetActive(true);
		}
		else if(globalSettings.GetCurrentLevel() == 8) {
			knight.SetActive(true);
		}
		else if(globalSettings.GetCurrentLevel() == 12) {
			golem.SetActive(true);
		}
		foreach(Transform child in transform) {
			if(child.name == "NewGuestLabel") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
		}
		yield return new WaitForSeconds(4.5f);
		foreach(Transform child in transform) {
			if(child.name == "NewGuestLabel") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(1.0f));
			}
		}
		yield return new WaitForSeconds(3.0f);
		foreach(Transform child in transform) {
			if(child.name == "GuestFrame1" && globalSettings.GetCurrentLevel() == 1) {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
			if(child.name == "GuestFrame2" && globalSettings.GetCurrentLevel() == 4) {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
			if(child.name == "GuestFrame3" && globalSettings.GetCurrentLevel() == 8) {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
			if(child.name == "GuestFrame4" && globalSettings.GetCurrentLevel() == 12) {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
			if(child.name == "OkButton") {
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(1.0f));
			}
		}
		yield return new WaitForSeconds(3.0f);
		if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[2]);
		}
		yield return new WaitForSeconds(0.25f);
		foreach(Transform child in transform) {
			if(child.name == "NotInvited") {
				// A duration of 0 is passed so the label appears in one step, right after clip 2
				// plays.
				StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.0f));
			}
		}
	}

	/// <summary>
	/// Moves to the next potion and wraps 2 back to 0. For example, from red at 2 the index reaches
	/// 3 and resets to 0, so green fades in while blue and red fade out over 0.35 s. gameController
	/// receives the same index on each pass of the loop.
	/// </summary>
	private void SwitchPotion() {
		if(globalSettings.GetSoundOn()) {
			audio.PlayOneShot(soundlist[3]);
		}
		potionIndex++;
		if(potionIndex > 2) {
			potionIndex = 0;
		}
		foreach(Transform child in transform) {
			if(potionIndex == 0) {
				gameController.SetActivePotion(0);
				if(child.tag == "greenPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.35f));
				}
				if(child.tag == "bluePotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
				if(child.tag == "redPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
			}
			else if(potionIndex == 1) {
				gameController.SetActivePotion(1);
				if(child.tag == "greenPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
				if(child.tag == "bluePotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.35f));
				}
				if(child.tag == "redPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
			}
			else if(potionIndex == 2) {
				gameController.SetActivePotion(2);
				if(child.tag == "greenPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
				if(child.tag == "bluePotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeOut(0.35f));
				}
				if(child.tag == "redPotion") {
					StartCoroutine(child.GetComponent<Gui3dScript>().FadeIn(0.35f));
				}
			}
		}
	}

	/// <summary>
	/// Hides every direct child tagged "diamond". The arrow and close handlers call it before a
	/// page's diamonds are lit again.
	/// </summary>
	private void ResetDiamonds() {
		foreach(Transform child in transform) {
			if(child.tag == "diamond") {
				child.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	/// <summary>
	/// Only enables renderers and never hides them. On page p, slot k from 1 to 6 is level 6p+k,
	/// and its diamonds 3k−2, 3k−1 and 3k light for scores of at least 1, 2 and 3. For example, on
	/// page 1 a score of 2 on level 9 (slot 3) lights diamond7 and diamond8.
	/// </summary>
	private void Diamonds() {
		if(arrowIndex == 0) {
			if(globalSettings.GetLevel(1) >= 1) {
				transform.Find("diamond1").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(1) >= 2) {
				transform.Find("diamond2").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(1) >= 3) {
				transform.Find("diamond3").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(2) >= 1) {
				transform.Find("diamond4").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(2) >= 2) {
				transform.Find("diamond5").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(2) >= 3) {
				transform.Find("diamond6").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(3) >= 1) {
				transform.Find("diamond7").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(3) >= 2) {
				transform.Find("diamond8").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(3) >= 3) {
				transform.Find("diamond9").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(4) >= 1) {
				transform.Find("diamond10").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(4) >= 2) {
				transform.Find("diamond11").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(4) >= 3) {
				transform.Find("diamond12").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(5) >= 1) {
				transform.Find("diamond13").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(5) >= 2) {
				transform.Find("diamond14").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(5) >= 3) {
				transform.Find("diamond15").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(6) >= 1) {
				transform.Find("diamond16").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(6) >= 2) {
				transform.Find("diamond17").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(6) >= 3) {
				transform.Find("diamond18").GetComponent<MeshRenderer>().enabled = true;
			}
		}
		// Page 1: levels 7 to 12 drive the same eighteen diamonds that page 0 used for levels 1 to
		// 6.
		if(arrowIndex == 1) {
			if(globalSettings.GetLevel(7) >= 1) {
				transform.Find("diamond1").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(7) >= 2) {
				transform.Find("diamond2").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(7) >= 3) {
				transform.Find("diamond3").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(8) >= 1) {
				transform.Find("diamond4").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(8) >= 2) {
				transform.Find("diamond5").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(8) >= 3) {
				transform.Find("diamond6").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(9) >= 1) {
				transform.Find("diamond7").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(9) >= 2) {
				transform.Find("diamond8").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(9) >= 3) {
				transform.Find("diamond9").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(10) >= 1) {
				transform.Find("diamond10").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(10) >= 2) {
				transform.Find("diamond11").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(10) >= 3) {
				transform.Find("diamond12").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(11) >= 1) {
				transform.Find("diamond13").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(11) >= 2) {
				transform.Find("diamond14").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(11) >= 3) {
				transform.Find("diamond15").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(12) >= 1) {
				transform.Find("diamond16").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(12) >= 2) {
				transform.Find("diamond17").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(12) >= 3) {
				transform.Find("diamond18").GetComponent<MeshRenderer>().enabled = true;
			}
		}
		// Page 2 maps levels 13 to 18 onto diamond1 to diamond18, three per level in order.
		if(arrowIndex == 2) {
			if(globalSettings.GetLevel(13) >= 1) {
				transform.Find("diamond1").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(13) >= 2) {
				transform.Find("diamond2").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(13) >= 3) {
				transform.Find("diamond3").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(14) >= 1) {
				transform.Find("diamond4").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(14) >= 2) {
				transform.Find("diamond5").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(14) >= 3) {
				transform.Find("diamond6").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(15) >= 1) {
				transform.Find("diamond7").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(15) >= 2) {
				transform.Find("diamond8").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(15) >= 3) {
				transform.Find("diamond9").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(16) >= 1) {
				transform.Find("diamond10").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(16) >= 2) {
				transform.Find("diamond11").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(16) >= 3) {
				transform.Find("diamond12").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(17) >= 1) {
				transform.Find("diamond13").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(17) >= 2) {
				transform.Find("diamond14").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(17) >= 3) {
				transform.Find("diamond15").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(18) >= 1) {
				transform.Find("diamond16").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(18) >= 2) {
				transform.Find("diamond17").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(18) >= 3) {
				transform.Find("diamond18").GetComponent<MeshRenderer>().enabled = true;
			}
		}
		// The last page maps levels 19 to 24, so GetLevel is read here for every level up to 24,
		// the highest that level selection accepts.
		if(arrowIndex == 3) {
			if(globalSettings.GetLevel(19) >= 1) {
				transform.Find("diamond1").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(19) >= 2) {
				transform.Find("diamond2").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(19) >= 3) {
				transform.Find("diamond3").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(20) >= 1) {
				transform.Find("diamond4").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(20) >= 2) {
				transform.Find("diamond5").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(20) >= 3) {
				transform.Find("diamond6").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(21) >= 1) {
				transform.Find("diamond7").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(21) >= 2) {
				transform.Find("diamond8").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(21) >= 3) {
				transform.Find("diamond9").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(22) >= 1) {
				transform.Find("diamond10").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(22) >= 2) {
				transform.Find("diamond11").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(22) >= 3) {
				transform.Find("diamond12").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(23) >= 1) {
				transform.Find("diamond13").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(23) >= 2) {
				transform.Find("diamond14").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(23) >= 3) {
				transform.Find("diamond15").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(24) >= 1) {
				transform.Find("diamond16").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(24) >= 2) {
				transform.Find("diamond17").GetComponent<MeshRenderer>().enabled = true;
			}
			if(globalSettings.GetLevel(24) >= 3) {
				transform.Find("diamond18").GetComponent<MeshRenderer>().enabled = true;
			}
		}
	}
}
