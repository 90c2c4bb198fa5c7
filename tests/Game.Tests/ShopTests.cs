/*
 * Buys upgrades in the level 2 shop with 60000 gold, checking purchase order, costs, the saved
 * file and the effects on paddle and ball. It then leaves to the menu and re-enters the level to
 * check that the bought state is restored.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void UpgradesAreBoughtInOrderForGoldSavedAndApplied()
	{
		using (Session game = new Session(Session.NewPrefs("Level1=1 Gold=60000")))
		{
			game.ToLevel(2);
			Paddle paddle = Session.Find<Paddle>("TreeTrunkPaddle");
			Ball ball = Session.Find<Ball>("Ball");
			// Buying speed tier 2 before tier 1 is refused and the gold stays at 60000.
			Assert.Contains("sound refused", game.Run("click SpeedUp2Label"));
			Assert.Equal(60000, Session.Settings.GetGold());

			// Tier 1 costs 5000 (60000 to 55000), marks its label X, shows the next cost of 10000,
			// sets speed 20 and writes SpeedUpgrade=1 to the file at once.
			string bought = game.Run("click SpeedUp1Label", "show");
			Assert.Contains("sound click", bought);
			Assert.Contains("gui SpeedUp1Label: X", bought);
			Assert.Contains("gui SpeedCostLabel: 10000", bought);
			Assert.Contains("gui GoldLabel: Gold: 55000", bought);
			Assert.Equal("55000", Session.Text("CoinLabel"));
			Assert.Equal(20f, paddle.GetSpeed());
			Assert.Contains("SpeedUpgrade=1", File.ReadAllText(game.prefs));

			Assert.Contains("gui SpeedCostLabel: -max-", game.Run("click SpeedUp2Label", "show"));
			Assert.Equal(25f, paddle.GetSpeed());
			game.Run("click PaddleUp1Label");
			// The two paddle tiers widen the paddle to 13.5 and then 15.
			Assert.Equal(13.5f, paddle.transform.localScale.x);
			game.Run("click PaddleUp2Label");
			Assert.Equal(15f, paddle.transform.localScale.x);
			string ballBought = game.Run("click BallUp1Label", "show");
			Assert.Contains("gui BallCostLabel: 30000", ballBought);
			Assert.Equal(2, ball.GetBallDamage());
			Assert.True(ball.transform.Find("BuckyBall").gameObject.activeSelf);

			// The 7500 gold left is below the 30000 shown for ball tier 2, so that purchase is
			// refused and the ball upgrade stays at 1.
			Assert.Equal(7500, Session.Settings.GetGold());
			Assert.Contains("sound refused", game.Run("click BallUp2Label", "show"));
			Assert.Equal(1, Session.Settings.GetBallUpgrade());

			game.Run("click BackButton", "wait 0.5");
			Assert.Equal("MenuScene", Application.loadedLevelName);
			// Re-entering rebuilds the scene, so paddle and ball are looked up again below.
			string shop = game.Run("click StartButton", "wait 0.4", "click LevelButton2", "wait 0.3", "show");
			Assert.Contains("gui SpeedUp2Label: X", shop);
			Assert.Contains("gui PaddleCostLabel: -max-", shop);
			Assert.Contains("gui BallUp1Label: X", shop);
			Assert.Equal(25f, Session.Find<Paddle>("TreeTrunkPaddle").GetSpeed());
			Assert.Equal(15f, GameObject.Find("TreeTrunkPaddle").transform.localScale.x);
			Assert.Equal(2, Session.Find<Ball>("Ball").GetBallDamage());
		}
	}
}
