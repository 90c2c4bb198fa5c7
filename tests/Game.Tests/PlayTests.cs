/*
 * Drives the whole game through Session into level 24, which a prefs file recording level 23
 * unlocks, and checks play from printed output and scene state. Each test starts a fresh Session
 * and walks the menus with ToLevel. It then issues timed commands and asserts on the text those
 * commands printed and on positions, labels and settings. The three tests cover the opening layout
 * and a hit sequence, losing the ball, and enemies reaching the party until no hearts are left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void StartGameSpawnsTheLayoutMarchesBouncesHitsAndPaysGold()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			// ToLevel clicks the right arrow three times, since (24 - 1) / 6 = 3, then presses
			// LevelButton24 and confirms the guest intro if that scene opens.
			game.ToLevel(24);
			// Enemies() returns the Enemy components under "Enemys" in hierarchy order, so indices
			// 0 to 4 match the layout asserted below; index 2 is the skeleton used later.
			Enemy[] enemies = Session.Enemies();
			Assert.Equal(new[] { "Goblin(Clone)", "Goblin(Clone)", "Skeleton(Clone)", "Knight(Clone)", "Golem(Clone)" }, enemies.Select(e => e.name));
			Assert.Equal(new[] { -10f, -5f, 0f, 5f, 10f }, enemies.Select(e => e.transform.position.x));
			Assert.All(enemies, e => Assert.Equal(20f, e.transform.position.z));
			// Only the second goblin's torch is active; the torch test in TorchAndEndTests depends
			// on this.
			Assert.True(enemies[1].transform.Find("BN_LeftHand/Torch").gameObject.activeSelf);
			Assert.False(enemies[0].transform.Find("BN_LeftHand/Torch").gameObject.activeSelf);

			// Run returns only what these commands printed, and "show" lists the visible gui, so a
			// missing StartGameButton line means the click hid it.
			string play = game.Run("click StartGameButton", "wait 0.4", "show");
			Assert.DoesNotContain("gui StartGameButton", play);
			Assert.Contains("gui HeartLabel: 3", play);
			Assert.Contains("gui CoinLabel: 0", play);
			Assert.Contains("gui GreenPotionIcon", play);
			Assert.True(Session.Find<GameController>("Game").GetGameStarted());

			Transform ball = GameObject.Find("Ball").transform, paddle = GameObject.Find("TreeTrunkPaddle").transform;
			// While the ball is not launched it follows the paddle's x to 0 decimals, and the
			// Troll copies the paddle's x exactly and plays Walk.
			game.Run("axis Horizontal 1 0.5");
			Assert.True(paddle.position.x > 1f);
			Assert.Equal(paddle.position.x, ball.position.x, 0);
			Assert.Equal(paddle.position.x, GameObject.Find("Troll").transform.position.x);
			Assert.Equal("Walk", GameObject.Find("Troll").GetComponent<Animation>().playing);
			game.Run("axis Horizontal -1 0.5", "wait 2");
			// A resting ball sits at z -17, the same spot the lost-ball and potion tests expect
			// after a return.
			Assert.Equal(-17f, ball.position.z);

			Quaternion view = Camera.main.transform.rotation;
			game.Run("click 480 300", "wait 0.6");
			Assert.True(ball.position.z > -10f);
			Assert.NotEqual(view, Camera.main.transform.rotation);
			string hits = game.Run("wait 6");
			// Split length minus one counts occurrences, so three skeleton sounds are three hits
			// that bring the skeleton to health 0 or below and the coin label to 100.
			Assert.Equal(3, hits.Split("sound skeletonSound").Length - 1);
			Assert.True(enemies[2].GetHealth() <= 0);
			Assert.Equal("100", Session.Text("CoinLabel"));
			// Four seconds later the dead skeleton is deactivated and the first goblin has marched
			// from z 20 to 16.
			game.Run("wait 4");
			Assert.False(enemies[2].gameObject.activeSelf);
			Assert.Equal(16f, enemies[0].transform.position.z);
		}
	}

	[Fact]
	public void ABallLostPastThePaddleCostsAHeartAndComesBack()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			game.ToLevel(24);
			game.Run("click StartGameButton", "wait 0.4", "click 480 300", "axis Horizontal 2 1");
			Ball ball = Session.Find<Ball>("Ball");
			string lost = game.Run("wait 2");
			Assert.Contains("sound ballExplode", lost);
			Assert.Equal("2", Session.Text("HeartLabel"));
			Assert.False(ball.started);
			game.Run("wait 2.5");
			Assert.Equal(-17f, ball.transform.position.z);
			Assert.Equal(GameObject.Find("TreeTrunkPaddle").transform.position.x, ball.transform.position.x, 0);
			Assert.True(ball.collider.enabled);

			// A ball lost while it runs sideways is pushed along z again once it stalls after the return.
			game.Run("click 480 300", "wait 0.5");
			ball.rigidbody.velocity = new Vector3(30f, 0f, 0f);
			game.Run("wait 0.1");
			ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, -23f);
			game.Run("wait 4.5", "click 480 300", "wait 0.5");
			ball.rigidbody.velocity = new Vector3(30f, 0f, 0f);
			game.Run("wait 5.5");
			Assert.True(Mathf.Abs(ball.rigidbody.velocity.z) > 10f);
		}
	}

	[Fact]
	public void EnemiesThatReachThePartyCostHeartsTakeTheSeatsAndCrashItOnce()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			game.ToLevel(24);
			Enemy[] enemies = Session.Enemies();
			string party = game.Run("click StartGameButton", "wait 64", "show");
			Assert.All(enemies, e => Assert.True(e.transform.position.z <= -8 || !e.gameObject.activeSelf));
			Assert.Equal(1, party.Split("sound partyEnd").Length - 1);
			Assert.Equal("0", Session.Text("HeartLabel"));
			Assert.Contains("gui GameOverFrame: Party Crashed", party);
			Assert.Contains("gui RetryLevelButton: Retry", party);
			Assert.Contains("gui ExitButton: Exit", party);
			Assert.DoesNotContain("gui NextLevelButton", party);
			Assert.All(new[] { "Guest01", "Guest02", "Guest03" }, seat => Assert.True(Session.Find<Guest>(seat).taken));
			Assert.Equal(2, enemies.Count(e => !e.gameObject.activeSelf));
			string retry = game.Run("click RetryLevelButton", "wait 0.2");
			Assert.Contains("scene GameScene", retry);
			Assert.DoesNotContain("sound refused", retry);
			Assert.Equal(24, Session.Settings.GetCurrentLevel());
		}
	}
}
