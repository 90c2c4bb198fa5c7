/*
 * Checks the start-up handshake with the portal API object and the site-lock redirect that
 * follows. The test reads private fields by reflection after sending a simulated loaded callback.
 * It then waits past the loading screen and checks the registered site list and the redirect
 * output.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PortalTests
{
	/// <summary>
	/// Reads a non-public instance field by name; an unknown name makes GetField return null and
	/// the call throws.
	/// </summary>
	static object Field(KongregateAPI api, string name)
	{
		return typeof(KongregateAPI).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(api);
	}

	[Fact]
	public void ThePortalAnswerIsReadTheSitesAreRegisteredAndTheRefusedCheckRedirects()
	{
		using (Session game = new Session())
		{
			Assert.Contains("eval if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');};", game.Output);
			// The payload "12|tester|token" becomes user id 12, username and token, as the asserts
			// below show.
			game.Run("send KongregateAPI OnKongregateAPILoaded 12|tester|token");
			KongregateAPI api = Session.Find<KongregateAPI>("KongregateAPI");
			Assert.True((bool)Field(api, "isKongregateReady"));
			Assert.Equal(12, Field(api, "userId"));
			Assert.Equal("tester", Field(api, "username"));
			Assert.Equal("token", Field(api, "gameAuthToken"));

			Assert.DoesNotContain("Pirate", game.Run("wait 3.2"));
			string page = Application.absoluteURL;
			Assert.Equal(new[] { page, page, WWW.EscapeURL(page) }, SiteLockServer.sites);
			Assert.Equal("IntroScene", Application.loadedLevelName);
			Assert.Same(api, Session.Find<KongregateAPI>("KongregateAPI"));

			// The redirect is not printed within 3.2 s but is printed in the next 0.4 s.
			string refused = game.Run("wait 0.4");
			Assert.Contains("external console.log(\"Shame on you, Pirate!\")", refused);
			Assert.Matches("eval document.location='(http://www.studio.example|http://www.portal.example)';\nopen http://www.(studio|portal).example", refused);
			Assert.DoesNotContain("error", game.Output);
		}
	}
}
