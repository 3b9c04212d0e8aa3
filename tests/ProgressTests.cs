/*
 * Tests GC's saved progress. It checks the fresh-install defaults, that values written with
 * SaveData come back after Engine.Reset, the mission-won check, and the unlock purchases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : World {

	[Fact]
	public void FreshInstallDefaultsAndSavedProgressSurviveARestart() {
		Assert.Equal(1000, GC.money);
		Assert.True(GC.gun[0].unlock && GC.level[0].unlock);
		Assert.False(GC.gun[1].unlock || GC.level[1].unlock);
		Assert.False(AudioListener.pause);
		GC.money = 1234;
		GC.gun[3].power = 5;
		GC.gun[2].coolDown = 2.5f;
		GC.level[2].unlock = true;
		GC.bMuteAudio = true;
		GC.SaveData();
		Engine.Reset();
		Assert.Equal(1234, GC.money);
		Assert.Equal(5, GC.gun[3].power);
		Assert.Equal(2.5f, GC.gun[2].coolDown);
		// The muted flag read back after the restart must also leave AudioListener paused.
		Assert.True(GC.level[2].unlock && GC.bMuteAudio && AudioListener.pause);
	}

	[Fact]
	public void MissionIsWonOnlyWhenEveryLevelIsWon() {
		GC.level[0].win = GC.level[2].win = true;
		// Levels 0 and 2 alone are not enough; the mission is won only once level 1 is also won.
		Assert.False(GC.CheckWinMission());
		GC.level[1].win = true;
		Assert.True(GC.CheckWinMission());
	}

	[Fact]
	public void BoughtUnlocksAreSavedAndAppliedByTheMainMenu() {
		Active<MenuSystem>("MainMenu");
		// UnlockAllLevels unlocks levels only, not guns or ads. UnlockEverything sets all of them,
		// and they come back after Engine.Reset.
		GC.UnlockAllLevels();
		Assert.True(GC.level.All(l => l.unlock));
		Assert.False(GC.gun[1].unlock || GC.unlockAds);
		GC.UnlockEverything();
		Engine.Reset();
		Assert.True(GC.unlockEverything && GC.unlockAds && GC.gun.All(g => g.unlock) && GC.level.All(l => l.unlock));
	}
}
