using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuButtonsOpenTheirGroupsXClosesThemAndTheLinksOpenTheirPages()
	{
		using (Session game = new Session())
		{
			game.ToMenu();
			string levels = game.Run("click StartButton", "wait 0.4", "show");
			Assert.Contains("gui LevelButton1: 1", levels);
			Assert.Contains("gui XButton", levels);
			Assert.DoesNotContain("gui StartButton", levels);
			string closed = game.Run("click XButton", "wait 0.4", "show");
			Assert.Contains("gui StartButton", closed);
			Assert.DoesNotContain("gui LevelButton1", closed);
			Assert.DoesNotContain("gui XButton", closed);
			Assert.Contains("gui SettingsMusic", game.Run("click SettingsButton", "wait 0.4", "show"));
			Assert.DoesNotContain("gui SettingsMusic", game.Run("click XButton", "wait 0.4", "show"));
			Assert.Contains("gui CreditsFrame", game.Run("click CreditsButton", "wait 0.4", "show"));
			Assert.DoesNotContain("gui CreditsFrame", game.Run("click XButton", "wait 0.4", "show"));
			// The three link buttons need no wait between clicks, since each one only prints its
			// open or external line.
			string links = game.Run("click MoreButton", "click FacebookButton", "click TwitterButton");
			Assert.Contains("open http://www.gamestudio.example", links);
			Assert.Contains("open https://www.facebook.com/examplestudio", links);
			Assert.Contains("open https://twitter.com/@examplestudio", links);
			Assert.Contains("external window.open('https://twitter.com/@examplestudio','Window title')", links);
		}
	}

	[Fact]
	public void ArrowsPageThroughTheFourLayersAndStopAtTheEnds()
	{
		using (Session game = new Session())
		{
			game.ToLevelSelect();
			// The pages hold six levels each: 1, 7, 13 and 19 to 24. Left on the first page keeps
			// LevelButton1 shown.
			Assert.Contains("gui LevelButton1: 1", game.Run("click ArrowLeftButton", "wait 0.4", "show"));
			Assert.Contains("gui LevelButton7: 7", game.Run("click ArrowRightButton", "wait 0.4", "show"));
			game.Run("click ArrowRightButton", "wait 0.4", "click ArrowRightButton", "wait 0.4");
			// Two rights from page two reach the last page, and this third right stays there, so
			// LevelButton18 from page three does not return.
			string last = game.Run("click ArrowRightButton", "wait 0.4", "show");
			Assert.Contains("gui LevelButton24: 24", last);
			Assert.DoesNotContain("gui LevelButton18", last);
			Assert.Contains("gui LevelButton13: 13", game.Run("click ArrowLeftButton", "wait 0.4", "show"));
		}
	}

	[Fact]
	public void DiamondsShowTheBestHeartsOfThePagesLevels()
	{
		// Stored values are hearts per level.
		using (Session game = new Session(Session.NewPrefs("Level1=1 Level6=3 Level7=2")))
		{
			string first = game.ToLevelSelect() + game.Run("show");
			// The trailing newline keeps "diamond1" from matching "diamond16" or "diamond18". The
			// expected names fit (slot - 1) * 3 + k within a page, for k up to the stored hearts.
			// Level1=1 is slot 1 and gives diamond1 only. Level6=3 is slot 6 and gives diamonds 16
			// to 18. On page two, Level7=2 is slot 1 and gives diamond1 and diamond2.
			Assert.Contains("gui diamond1\n", first);
			Assert.DoesNotContain("gui diamond2\n", first);
			Assert.Contains("gui diamond16\n", first);
			Assert.Contains("gui diamond18\n", first);
			string second = game.Run("click ArrowRightButton", "wait 0.4", "show");
			Assert.Contains("gui diamond2\n", second);
			Assert.DoesNotContain("gui diamond3\n", second);
			Assert.DoesNotContain("gui diamond16\n", second);
		}
	}

	[Fact]
	public void ALevelOpensWithADiamondOnTheOneBeforeAndALockedOneIsRefused()
	{
		// With one diamond on level 9, level 10 opens but level 11 stays locked. Both are on the
		// second page, which holds levels 7 to 12.
		using (Session game = new Session(Session.NewPrefs("Level9=1")))
		{
			game.ToLevelSelect();
			game.Run("click ArrowRightButton", "wait 0.4");
			// A refused level plays the refused sound and prints no scene line.
			string locked = game.Run("click LevelButton11", "wait 0.2");
			Assert.Contains("sound refused", locked);
			Assert.DoesNotContain("scene", locked);
			Assert.Contains("scene GameScene", game.Run("click LevelButton10", "wait 0.2"));
			Assert.Equal(10, Session.Settings.GetCurrentLevel());
		}
	}

	[Fact]
	public void TheFirstEntryOfAGuestLevelGoesToTheGuestIntroAndLaterOnesToTheGame()
	{
		// Level3=1 opens level 4, which is a guest level.
		using (Session game = new Session(Session.NewPrefs("Level3=1")))
		{
			game.ToLevelSelect();
			Assert.Contains("scene GuestScene", game.Run("click LevelButton4", "wait 0.2"));
			Assert.Equal(1, Session.Settings.introSkeleton);
			// The waits and clicks leave the guest intro, go back to the menu and return to level
			// select, so the next entry into level 4 is not the first.
			game.Run("wait 11", "click OkButton", "wait 0.5", "click BackButton", "wait 0.5", "click StartButton", "wait 0.4");
			Assert.Contains("scene GameScene", game.Run("click LevelButton4", "wait 0.2"));
		}
	}

	[Fact]
	public void SettingsToggleTheMusicSilenceAndSaveTheSoundAndActAsARadioGroup()
	{
		// MusicOn=0 keeps the menu music from starting.
		using (Session game = new Session(Session.NewPrefs("MusicOn=0")))
		{
			string menu = game.ToMenu() + game.Run("click SettingsButton", "wait 0.4", "show");
			Assert.DoesNotContain("sound menuMusic", menu);
			Assert.Contains("gui SettingsMusic\n", menu);
			// A ": X" after the name marks a checked toggle. A bare name followed by a newline
			// marks an unchecked one.
			Assert.Contains("gui SettingsSound: X", menu);
			Assert.Contains("sound menuMusic", game.Run("click SettingsMusic"));
			Assert.Contains("stop menuMusic", game.Run("click SettingsMusic"));
			game.Run("click SettingsSound");
			Assert.Contains("SoundOn=0", File.ReadAllText(game.prefs));
			// With sound off, neither the clicks nor the menu switches print any sound line.
			Assert.DoesNotContain("sound", game.Run("click SettingsVideoLow", "click XButton", "wait 0.4", "click StartButton", "wait 0.4"));
			game.Run("click XButton", "wait 0.4", "click SettingsButton", "wait 0.4");
			Assert.Contains("sound click", game.Run("click SettingsSound"));
			Assert.Contains("SoundOn=1", File.ReadAllText(game.prefs));
			string video = game.Run("show");
			// The video options act as one group: choosing Normal moves the X away from Low.
			Assert.Contains("gui SettingsVideoLow: X", video);
			Assert.Contains("gui SettingsVideoHigh\n", video);
			video = game.Run("click SettingsVideoNormal", "show");
			Assert.Contains("gui SettingsVideoNormal: X", video);
			Assert.Contains("gui SettingsVideoLow\n", video);
		}
	}

	[Fact]
	public void TheGuestIntroShowsTheNewEnemyFadesItsLabelsAndOkStartsTheLevel()
	{
		using (Session game = new Session())
		{
			game.ToLevelSelect();
			game.Run("click LevelButton1", "wait 0.2");
			Assert.True(GameObject.Find("Goblin").activeSelf);
			Assert.Null(GameObject.Find("Knight"));
			Assert.Contains("gui NewGuestLabel", game.Run("wait 1", "show"));
			// By 9.5 s the new-guest label is gone and the guest frame for level 1 is shown.
			string frame = game.Run("wait 8.5", "show");
			Assert.DoesNotContain("gui NewGuestLabel", frame);
			Assert.Contains("gui GuestFrame1: Mr. Goblin", frame);
			Assert.Contains("gui OkButton: OK", frame);
			Assert.DoesNotContain("gui GuestFrame2", frame);
			string invited = game.Run("wait 3.5", "show");
			Assert.Contains("sound notInvited", invited);
			Assert.Contains("gui NotInvited", invited);
			Assert.Contains("scene GameScene", game.Run("click OkButton", "wait 0.2"));
			Assert.Equal(1, Session.Settings.GetCurrentLevel());
		}
	}

	[Fact]
	public void TheMenuSceneryFiresConfettiTurnsTheSkyAndSwaysTheCamera()
	{
		using (Session game = new Session())
		{
			game.ToMenu();
			ParticleSystem konfetti = GameObject.Find("KonfettiShot1").GetComponent<ParticleSystem>();
			Assert.DoesNotContain("sound konfetti", game.Run("wait 11"));
			Assert.False(konfetti.isPlaying);
			// The sway bounds come from about 11 s in. The later bounds, at about 28 s, mirror
			// them across zero; they read near 360 because eulerAngles is wrapped into the range 0
			// to 360.
			Vector3 sway = Camera.main.transform.rotation.eulerAngles;
			Assert.InRange(sway.y, 3f, 3.6f);
			Assert.InRange(sway.z, 4.3f, 5.1f);
			string fired = game.Run("wait 17");
			sway = Camera.main.transform.rotation.eulerAngles;
			Assert.InRange(sway.y, 358.4f, 359f);
			Assert.InRange(sway.z, 355.9f, 356.7f);
			Assert.Contains("sound konfetti", fired + game.Run("wait 12"));
			Assert.True(konfetti.isPlaying);
			// The sky turns a little below zero on y, so its wrapped angle is subtracted from 360
			// to give 0.3 to 0.5 degrees.
			Assert.InRange(360f - GameObject.Find("SkyDome").transform.rotation.eulerAngles.y, 0.3f, 0.5f);
		}
	}

	[Fact]
	public void TheFlyCameraTurnsMovesClimbsAndTogglesTheCursorLock()
	{
		using (Session game = new Session())
		{
			game.ToMenu();
			Transform fly = GameObject.Find("FlyCam").transform;
			Assert.True(Screen.lockCursor);
			// The expected values fit a turn of 90 degrees per second of Mouse X at 1, which
			// leaves forward along +x.
			game.Run("axis Mouse X 1 1");
			Assert.Equal(90f, fly.rotation.eulerAngles.y, 1);
			Vector3 start = fly.position;
			game.Run("axis Vertical 1 1");
			// At a yaw of 90 degrees, Vertical moves along +x at 10 units per second, and Q and E
			// climb and sink at 4 units per second.
			Assert.Equal(start.x + 10f, fly.position.x, 1);
			game.Run("hold Q 1");
			Assert.Equal(start.y + 4f, fly.position.y, 1);
			game.Run("hold E 1");
			Assert.Equal(start.y, fly.position.y, 1);
			game.Run("press LeftShift", "axis Vertical 1 1", "release LeftShift");
			// Left shift raises the move to 40 in one second, from 10 to 40. Left control lowers
			// it to 2.5, which takes x from start + 40 to start + 42.5.
			Assert.Equal(start.x + 40f, fly.position.x, 1);
			game.Run("press LeftControl", "axis Vertical 1 1", "release LeftControl");
			Assert.Equal(start.x + 42.5f, fly.position.x, 1);
			// At a yaw of 90 degrees the right axis points along -z, so Horizontal at -1 moves
			// along +z.
			game.Run("axis Horizontal -1 1");
			Assert.Equal(start.z + 10f, fly.position.z, 1);
			game.Run("key End");
			Assert.False(Screen.lockCursor);
		}
	}
}
