/*
 * Times the loading screen and the intro. Loading shows progress and plays its sound, and the
 * intro loads after 2.9 s but by 3.1 s. The intro moves the camera, shows its captions in order at
 * fixed times, and a click goes to the menu.
 */
using UnityEngine;
using Xunit;

public class StartAndIntroTests
{
	[Fact]
	public void LoadingShowsProgressPlaysItsSoundAndLoadsTheIntroAfterThreeSeconds()
	{
		using (Session game = new Session())
		{
			string loading = game.Run("wait 2.9", "show");
			Assert.Contains("sound loaded", loading);
			Assert.Contains("label loading", loading);
			Assert.Contains("label 100%", loading);
			Assert.DoesNotContain("scene IntroScene", loading);
			Assert.Contains("scene IntroScene", game.Run("wait 0.2"));
		}
	}

	[Fact]
	public void IntroFliesTheCameraShowsTheCaptionsInTurnAndAClickGoesToTheMenu()
	{
		using (Session game = new Session())
		{
			game.Run("wait 3.1");
			Vector3 start = Camera.main.transform.position;
			// The waits add up, so the captions are checked at 10, 12, 19, 29 and 41 s into the
			// intro.
			Assert.DoesNotContain("Miss Wizard", game.Run("wait 10", "show"));
			Assert.NotEqual(start, Camera.main.transform.position);
			Assert.Contains("gui IntroText: Miss Wizard and Mr. Troll are celebrating", game.Run("wait 2", "show"));
			Assert.Contains("Suddenly some Mr. Goblin", game.Run("wait 7", "show"));
			Assert.Contains("But they are not invited!", game.Run("wait 10", "show"));
			Assert.Contains("Click to Continue", game.Run("wait 12", "show"));
			string menu = game.Run("click 480 300", "wait 0.6");
			Assert.Contains("scene MenuScene", menu);
			Assert.DoesNotContain("exception", game.Output);
		}
	}
}
