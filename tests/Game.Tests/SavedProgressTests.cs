using Xunit;

public class SavedProgressTests
{
	[Fact]
	public void SettingsGoldUpgradesAndRecordsOutliveARestart()
	{
		string prefs;
		using (Session first = new Session())
		{
			prefs = first.prefs;
			GlobalSettings settings = Session.Settings;
			settings.SetSoundOn(false);
			settings.SetGold(1234);
			settings.SetPaddleUpgrade(2);
			settings.SetLevel(5, 3);
			settings.SaveItAll();
		}
		using (new Session(prefs))
		{
			GlobalSettings settings = Session.Settings;
			Assert.False(settings.GetSoundOn());
			Assert.True(settings.GetMusicOn());
			Assert.Equal(1234, settings.GetGold());
			Assert.Equal(2, settings.GetPaddleUpgrade());
			Assert.Equal(3, settings.GetLevel(5));
			Assert.Equal(0, settings.GetLevel(6));
		}
	}
}
