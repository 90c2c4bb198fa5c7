/*
 * Covers potion drops, pickup and casting. The first test kills the enemies of level 23, finds a
 * shown dropped potion, moves the ball onto it and checks the pickup sound and the label count.
 * The second gives one potion of each kind through settings, then uses right-clicks to cycle the
 * active potion and clicks to cast it, checking the effects on enemies, ball and hearts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PotionTests
{
	[Fact]
	public void AKilledEnemyMayDropAPotionThatTheBallPicksUpAndItsLabelCounts()
	{
		using (Session game = new Session(Session.NewPrefs("Level22=1")))
		{
			game.ToLevel(23);
			game.Run("click StartGameButton", "wait 0.4");
			// SetDamage(10) kills each enemy; no child of Game ends in "Potion" right after, so
			// drops show up only within the next 1.1 s.
			foreach (Enemy golem in Session.Enemies().Take(50)) golem.SetDamage(10);
			Transform game0 = GameObject.Find("Game").transform;
			Assert.DoesNotContain(game0.Cast<Transform>(), p => p.name.EndsWith("Potion"));
			game.Run("wait 1.1");
			Potion potion = game0.gameObject.GetComponentsInChildren<Potion>().First(p => p.renderer.enabled);
			// Every shown potion of the same kind is collected because the returning ball can take
			// more than one, and the label must equal how many of them were hidden.
			Potion[] dropped = game0.gameObject.GetComponentsInChildren<Potion>().Where(p => p.name == potion.name && p.renderer.enabled).ToArray();
			// Any name other than BluePotion is read from the red label.
			string label = potion.name == "BluePotion" ? "PotionBlueLabelText" : "PotionRedLabelText";
			Assert.Equal("0", Session.Text(label));
			GameObject.Find("Ball").transform.position = potion.transform.position;
			Assert.Contains("sound potionPickUp", game.Run("wait 0.1"));
			Assert.False(potion.renderer.enabled);
			// The ball, not yet launched, goes back over the paddle and may cross another potion.
			Assert.Equal(dropped.Count(p => !p.renderer.enabled).ToString(), Session.Text(label));
			game.Run("wait 1");
			// The picked potion is hidden first and deactivated within a second.
			Assert.False(potion.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ARightClickCyclesThePotionAndAClickInPlayCastsIt()
	{
		using (Session game = new Session(Session.NewPrefs("Level23=1")))
		{
			game.ToLevel(24);
			game.Run("click StartGameButton", "wait 0.4");
			GlobalSettings settings = Session.Settings;
			settings.SetGreenPotion(1);
			settings.SetBluePotion(1);
			settings.SetRedPotion(1);
			Enemy[] enemies = Session.Enemies();
			Ball ball = Session.Find<Ball>("Ball");
			game.Run("click 480 300", "wait 0.1");

			// One right-click moves the selection from green to blue.
			string blue = game.Run("rightclick", "wait 0.4", "show");
			Assert.Contains("sound potionSwitch", blue);
			Assert.Contains("gui BluePotionIcon", blue);
			Assert.DoesNotContain("gui GreenPotionIcon", blue);
			Assert.Contains("sound spellCast", game.Run("click 480 300", "wait 3"));
			Assert.Equal(0, settings.GetBluePotion());
			// After the blue cast and 3 s, the first two enemies are at z 20 and the last three at
			// z 24.
			Assert.Equal(new[] { 20f, 20f, 24f, 24f, 24f }, enemies.Select(e => e.transform.position.z));

			// A click straight after switching to red casts nothing and leaves one red potion; 1.5
			// s later a cast kills three more enemies.
			game.Run("rightclick", "wait 0.4");
			Assert.DoesNotContain("sound spellCast", game.Run("click 480 300"));
			Assert.Equal(1, settings.GetRedPotion());
			game.Run("wait 1.5");
			int before = enemies.Count(e => e.GetHealth() <= 0);
			Assert.Contains("sound spellCast", game.Run("click 480 300", "wait 1"));
			Assert.Equal(before + 3, enemies.Count(e => e.GetHealth() <= 0));

			// The next cycle casts green, which returns the ball to rest at z -17 while hearts
			// stay at 3.
			game.Run("wait 4", "rightclick", "wait 0.4");
			Assert.Contains("sound spellCast", game.Run("click 480 300", "wait 2"));
			Assert.False(ball.started);
			Assert.Equal(-17f, ball.transform.position.z);
			Assert.Equal(3, settings.GetHearts());

			// Three more right-clicks bring the selection to index 0, and with no green potions
			// left a click casts nothing.
			game.Run("click 480 300", "wait 0.2", "rightclick", "wait 0.4", "rightclick", "wait 0.4", "rightclick", "wait 0.4");
			Assert.Equal(0, Session.Find<GameController>("Game").GetActivePotion());
			settings.SetGreenPotion(0);
			Assert.DoesNotContain("sound spellCast", game.Run("click 480 300", "wait 0.2"));
		}
	}
}
