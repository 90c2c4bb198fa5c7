using UnityEngine;
using Xunit;

public class GuiElementTests
{
	/// <summary>
	/// Projects the world position of the first active object with this name through the GUI
	/// camera, so the result is in screen pixels.
	/// </summary>
	static Vector3 ScreenPoint(string name)
	{
		return Session.Find<Camera>("GUICamera").WorldToScreenPoint(GameObject.Find(name).transform.position);
	}

	/// <summary>
	/// Assert.Equal with a precision of 1 rounds both values to one decimal place, which allows
	/// small float error in the projection.
	/// </summary>
	static void AssertAt(float x, float y, string name)
	{
		Vector3 p = ScreenPoint(name);
		Assert.Equal(x, p.x, 1);
		Assert.Equal(y, p.y, 1);
	}

	[Fact]
	public void ElementsArePlacedByAlignmentAndPixelOffsets()
	{
		using (Session game = new Session())
		{
			// These commands go from the start through the menu and level select into the game
			// scene, where the labels below exist.
			game.Run("wait 3.1", "click 1 1", "wait 0.6", "click StartButton", "wait 0.4", "click LevelButton1", "wait 0.2", "wait 9", "click OkButton", "wait 0.3");
			// Each expected point is written as its anchor on the 960x600 screen plus or minus the
			// element's numbers. For example, StartGameButton sits at the centre (480, 300) moved
			// by +200 and -180, which gives (680, 120). CoinLabel sits at 960 - 80 - 10 = 870 from
			// the right edge.
			AssertAt(480 + 200, 300 - 180, "StartGameButton");
			AssertAt(50 + 10, 600 - 30 - 10, "HeartLabel");
			AssertAt(960 - 80 - 10, 600 - 30 - 10, "CoinLabel");
			AssertAt(40 + 10, 30 + 10, "PotionGreenLabelText");
		}
	}

	[Fact]
	public void AnElementIsClickableOnlyWhenShown()
	{
		using (Session game = new Session())
		{
			game.ToMenu();
			// XButton is hidden on the main menu, so clicking it gives no click sound.
			Assert.DoesNotContain("sound click", game.Run("click XButton", "wait 0.4", "show"));
			game.Run("click SettingsButton", "wait 0.1");
			// After 0.1 s the menu switch is still running, and during it the click on XButton is
			// ignored.
			Assert.True(Session.Find<Gui3dControllerScript>("GUICamera").inTransition);
			Assert.DoesNotContain("sound click", game.Run("click XButton"));
			game.Run("wait 0.3");
			// After 0.4 s in all, the switch has ended and the same click is taken.
			Assert.Contains("sound click", game.Run("click XButton"));
		}
	}

	[Fact]
	public void MovesAndMasksReachTheirTargetsAndEndTheTransition()
	{
		using (Session game = new Session())
		{
			game.ToMenu();
			Gui3dScript button = Session.Find<Gui3dScript>("StartButton");
			Gui3dControllerScript controller = Session.Find<Gui3dControllerScript>("GUICamera");
			Vector3 start = ScreenPoint("StartButton");
			// The pixel move of +100, -50 over 0.5 s shows as the same change in screen position
			// once the 2 s wait has passed. The controller flags a transition as soon as the move
			// starts.
			button.StartCoroutine(button.MovePixelXY(100, -50, 0.5f));
			Assert.True(controller.inTransition);
			game.Run("wait 2");
			AssertAt(start.x + 100, start.y - 50, "StartButton");
			Assert.False(controller.inTransition);

			// The material is taken once, so the later offset checks read the same object that the
			// mask coroutines change.
			Material material = button.renderer.material;
			button.StartCoroutine(button.MaskHorizontalPercent(50, 1f));
			game.Run("wait 0.2");
			Assert.True(controller.inTransition);
			game.Run("wait 0.5");
			// The expected mask offsets are read from _Mask: 0 on x for the 50 percent horizontal
			// mask and 0.25 on y for the 25 percent vertical mask.
			Assert.Equal(0f, material.GetTextureOffset("_Mask").x, 4);
			Assert.False(controller.inTransition);

			button.StartCoroutine(button.MaskVerticalPercent(25, 1f));
			game.Run("wait 0.5");
			Assert.Equal(0.25f, material.GetTextureOffset("_Mask").y, 4);
			Assert.False(controller.inTransition);
		}
	}
}
