/*
 * Covers the torch fire effect, level end results and the debug keys. The end tests lose hearts
 * with key Q, kill every enemy through KillAll, and check Level Cleared or Party Crashed and the
 * saved record. The last test presses the debug keys with Debug.isDebugBuild on and off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TorchAndEndTests
{
	[Fact]
	public void AGoblinsTorchTouchedLowSetsTheBallOnFireForTenSeconds()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			game.ToLevel(24);
			Enemy[] enemies = Session.Enemies();
			Ball ball = Session.Find<Ball>("Ball");
			// Holding left for 0.4333 s puts the paddle near x -6.5, below the second goblin at x
			// -5, whose torch is the active one.
			game.Run("click StartGameButton", "wait 0.4", "axis Horizontal -1 0.4333", "wait 2");
			Assert.Equal(-6.5f, GameObject.Find("TreeTrunkPaddle").transform.position.x, 1);
			string fire = game.Run("click 480 300", "wait 1.5");
			Assert.Contains("sound ballFire", fire);
			Assert.True(ball.GetOnFire());
			// While on fire the ball deals 10 damage and live enemies become triggers; ten seconds
			// later damage is back to 1 and the triggers are off.
			Assert.Equal(10, ball.GetBallDamage());
			Assert.All(enemies.Where(e => e.gameObject.activeSelf), e => Assert.True(e.collider.isTrigger));
			Assert.True(enemies[1].GetHealth() <= 0);
			game.Run("wait 10");
			Assert.False(ball.GetOnFire());
			Assert.Equal(1, ball.GetBallDamage());
			Assert.All(enemies.Where(e => e.gameObject.activeSelf), e => Assert.False(e.collider.isTrigger));
		}
	}

	/// <summary>
	/// Sets damage 10 on every enemy, waits 0.5 s with "show", and returns everything printed since
	/// the call began.
	/// </summary>
	static string KillAll(Session game)
	{
		int start = game.Output.Length;
		foreach (Enemy enemy in Session.Enemies()) enemy.SetDamage(10);
		game.Run("wait 0.5", "show");
		return game.Output.Substring(start);
	}

	[Fact]
	public void TheLastEnemyGoneWithHeartsLeftClearsTheLevelSavesTheRecordAndOffersTheNext()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			game.ToLevel(24);
			game.Run("click StartGameButton", "wait 0.4", "key Q");
			string cleared = KillAll(game);
			Assert.Contains("gui GameOverFrame: Level Cleared", cleared);
			Assert.Contains("gui NextLevelButton: Party is over", cleared);
			Assert.Contains("gui ExitButton: Exit", cleared);
			Assert.DoesNotContain("gui RetryLevelButton", cleared);
			Assert.Contains("sound partyEnd", cleared);
			// One Q leaves 2 hearts, saved as Level24=2, so the submitted total is 1 + 2 = 3,
			// printed three times.
			Assert.Equal(3, cleared.Split("external kongregate.stats.submit(\"HighScore\", 3)").Length - 1);
			Assert.Contains("Level24=2", File.ReadAllText(game.prefs));
			Assert.True(GameObject.Find("Konfetti").GetComponent<ParticleSystem>().isPlaying);
			Assert.False(Session.Find<GameController>("Game").CheckForLevelComplete());
			Assert.Contains("scene GuestScene", game.Run("click NextLevelButton", "wait 0.5"));
			Assert.Equal(1, Session.Settings.GetCurrentLevel());
		}
	}

	[Fact]
	public void ALowerResultKeepsTheRecordAndNoHeartsLeftClearsNothing()
	{
		// With a record of 3, clearing with 2 hearts keeps 3; the second run's three Q presses
		// leave no hearts, so killing all ends in Party Crashed.
		using (Session game = new Session(Session.NewPrefs("Level23=1 Level24=3")))
		{
			game.ToLevel(24);
			game.Run("click StartGameButton", "wait 0.4", "key Q");
			Assert.Contains("Level Cleared", KillAll(game));
			Assert.Equal(3, Session.Settings.GetLevel(24));
			game.Run("click ExitButton", "wait 0.5");
			game.ToLevel(24);
			game.Run("click StartGameButton", "wait 0.4", "key Q", "key Q", "key Q");
			string crashed = KillAll(game);
			Assert.Contains("gui GameOverFrame: Party Crashed", crashed);
			Assert.DoesNotContain("Level Cleared", crashed);
			Assert.Equal(3, Session.Settings.GetLevel(24));
		}
	}

	[Fact]
	public void DebugKeysLoseAHeartChangeGoldAndUseThePotions()
	{
		using (Session game = new Session(Session.NewPrefs("Level1=1")))
		{
			game.ToLevel(2);
			game.Run("click StartGameButton", "wait 0.4");
			GlobalSettings settings = Session.Settings;
			game.Run("key Q");
			Assert.Equal("2", Session.Text("HeartLabel"));
			game.Run("key W", "key E");
			// After W and E the coin label reads 20, and a second E leaves the gold at 20.
			Assert.Equal("20", Session.Text("CoinLabel"));
			game.Run("key E");
			Assert.Equal(20, settings.GetGold());
			// With isDebugBuild false, W and Q change nothing; it is set back to true because the
			// static value would carry into later tests.
			Debug.isDebugBuild = false;
			game.Run("key W", "key Q");
			Debug.isDebugBuild = true;
			Assert.Equal(20, settings.GetGold());
			Assert.Equal(2, settings.GetHearts());
			settings.SetGreenPotion(1);
			settings.SetBluePotion(1);
			settings.SetRedPotion(1);
			Assert.Contains("sound spellCast", game.Run("key R", "wait 5"));
			Assert.Contains("sound spellCast", game.Run("key T", "wait 5"));
			Assert.Contains("sound spellCast", game.Run("key Z", "wait 5"));
			Assert.Equal(0, settings.GetGreenPotion() + settings.GetBluePotion() + settings.GetRedPotion());
			Assert.DoesNotContain("sound spellCast", game.Run("key R", "key T", "key Z"));
			// Three Q presses from 2 hearts end the party, and partyEnd is printed only once.
			string over = game.Run("key Q", "key Q", "key Q", "wait 0.5", "show");
			Assert.Equal(1, over.Split("sound partyEnd").Length - 1);
			Assert.Contains("gui GameOverFrame: Party Crashed", over);
			Assert.Contains("scene MenuScene", game.Run("click ExitButton", "wait 0.5"));
		}
	}
}
