/*
 * Checks that GlobalSettings persists through the PlayerPrefs file Session points the game at. The
 * first test saves values, disposes, and reads them in a new Session on the same file. The second
 * checks the defaults and that all 24 level keys are written at start. The third checks the score
 * sent to the page on save.
 */
using System.IO;
using Xunit;

public class SavedProgressTests
{
	[Fact]
	public void SettingsGoldUpgradesAndRecordsOutliveARestart()
	{
		// The first session's file path is kept so the second session reloads the same file.
		string prefs;
		using (Session first = new Session())
		{
			prefs = first.prefs;
			GlobalSettings settings = Session.Settings;
			settings.SetSoundOn(false);
			settings.SetMusicOn(false);
			settings.SetGold(1234);
			settings.SetSpeedUpgrade(1);
			settings.SetPaddleUpgrade(2);
			settings.SetBallUpgrade(1);
			settings.SetLevel(5, 3);
			settings.SaveItAll();
		}
		using (new Session(prefs))
		{
			GlobalSettings settings = Session.Settings;
			Assert.False(settings.GetSoundOn());
			Assert.False(settings.GetMusicOn());
			Assert.Equal(1234, settings.GetGold());
			Assert.Equal(1, settings.GetSpeedUpgrade());
			Assert.Equal(2, settings.GetPaddleUpgrade());
			Assert.Equal(1, settings.GetBallUpgrade());
			Assert.Equal(3, settings.GetLevel(5));
			// Level 6 was never set, so it reads 0.
			Assert.Equal(0, settings.GetLevel(6));
		}
	}

	[Fact]
	public void MissingKeysStartAsOnAndZeroAndTheLevelKeysAreWrittenAtOnce()
	{
		using (Session game = new Session())
		{
			GlobalSettings settings = Session.Settings;
			Assert.True(settings.GetSoundOn());
			Assert.True(settings.GetMusicOn());
			Assert.Equal(0, settings.GetGold() + settings.GetSpeedUpgrade() + settings.GetPaddleUpgrade() + settings.GetBallUpgrade());
			string[] saved = File.ReadAllLines(game.prefs);
			// One line per level key, 24 in all, with Level24=0 among them.
			Assert.Equal(24, saved.Length);
			Assert.Contains("Level24=0", saved);
		}
	}

	[Fact]
	public void ASaveHandsTheLevelTotalToThePageThreeTimesAndATotalAbove999As4444()
	{
		// Level1=600 plus Level2=400 totals 1000, above 999, so the submitted score is 4444; it is
		// printed three times and nothing else is printed.
		using (Session game = new Session(Session.NewPrefs("Level1=600 Level2=400")))
		{
			int start = game.Output.Length;
			Session.Settings.SaveItAll();
			string saved = game.Output.Substring(start);
			Assert.Equal(3, saved.Split("external kongregate.stats.submit(\"HighScore\", 4444)\n").Length - 1);
			Assert.Equal(3, saved.Split("\n", System.StringSplitOptions.RemoveEmptyEntries).Length);
		}
	}
}
