/*
 * Tests single-screen behaviours. Covered are centred messages and their fade, the Blank loader,
 * the start menu and the final-score screen buttons, the fade texture, the single AdsManager with
 * its ad reloads, LookAtZero's facing, and GetOrAddComponent.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : World {

	[Fact]
	public void MessagesShowCentredAndFade() {
		MenuSystemSub menu = Level.Build();
		GameUI hub = Level.Make("GameUI").AddComponent<GameUI>();
		LabelText label = hub.gameObject.AddComponent<LabelText>();
		hub.gameObject.SetActive(true);
		Engine.Frame(0.05f);
		// A 3-second message is at about half alpha after 1.5 s and fully faded after 3.1 s.
		hub.ShowMessage("WAVE 2", 3);
		Assert.Equal("WAVE 2", menu.objTextCenter.text);
		Play(1.5f);
		Assert.InRange(menu.objTextCenter.alpha, 0.4f, 0.6f);
		Play(1.6f);
		Assert.Equal(0, menu.objTextCenter.alpha);
		// DrawTextCenterScreen draws through GUI. The colour's alpha one second later must be
		// lower than it was at the first second.
		label.DrawTextCenterScreen("GET READY", 1);
		Play(1);
		float shown = GUI.color.a;
		Assert.Contains(GUI.drawn, d => d.text == "GET READY");
		Play(1);
		Assert.InRange(GUI.color.a, 0.01f, shown - 0.01f);
	}

	[Fact]
	public void BlankLoadsTheSelectedLevel() {
		// A selLevel of 1 loads the scene named Level2.
		GC.selLevel = 1;
		Active<Blank>("Blank");
		Engine.Frame(0.05f);
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuStartsTheGameAndOpensTheWebsite() {
		Active<MenuUI>("Menu");
		StringWriter output = Capture();
		Engine.Frame(0.05f);
		Click("WEBSITE");
		Assert.Contains("http://www.shooterkit.example/", output.ToString());
		Click("START GAME");
		Assert.Equal("DemoPCversion", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("TRY AGAIN", "Demo")]
	[InlineData("MAIN MENU", "Mainmenu")]
	public void FinalScoreShowsScoreAndWaveAndEachButtonLeavesWithoutTheGameManager(string button, string level) {
		Status player = Active<Status>("Player");
		GameManager gm = Manager(player);
		Engine.Frame(0.05f);
		// After death the End scene loads, and the final screen shows the score of 120 and wave 1.
		// Each button must also leave no GameManager behind.
		gm.AddScore(120);
		player.ApplyDamage(500, Vector3.zero);
		Play(4.1f);
		Assert.Equal("End", Application.loadedLevelName);
		Active<FinalScoreMenu>("Final");
		Engine.Frame(0.05f);
		Assert.Contains(GUI.drawn, d => d.text == "120");
		Assert.Contains(GUI.drawn, d => d.text == "WAVE 1");
		Click(button);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType<GameManager>());
	}

	[Fact]
	public void FadeEasesTheScreenTextureOutAndIn() {
		Fadein fade = Active<Fadein>("Fade");
		Play(1);
		Assert.Equal(1, fade.alpha);
		fade.bg = new Texture2D();
		// After 1 s of FadeOut the alpha is partway, and the texture is drawn with that alpha in
		// GUI.color. FadeIn then moves it partway back.
		fade.FadeOut();
		Play(1);
		Assert.InRange(fade.alpha, 0.1f, 0.9f);
		Assert.Equal(fade.alpha, GUI.color.a);
		fade.FadeIn();
		Play(1);
		Assert.InRange(fade.alpha, 0.1f, 0.9f);
	}

	[Fact]
	public void AdsManagerStaysOneAcrossLoadsAndReloadsEachClosedAd() {
		Level.Build();
		AdsManager ads = AdsManager.instance;
		Application.LoadLevel("Level2");
		Engine.Frame(0.05f);
		Assert.True(ads);
		// A second AdsManager created after a level load must destroy itself and leave the first
		// as instance.
		AdsManager second = Active<AdsManager>("AdsManager");
		Assert.False(second);
		Assert.Same(ads, AdsManager.instance);
		StringWriter output = Capture();
		// Showing the game-over ad twice prints two lines, so each closed ad is reloaded.
		ads.showGameOverAds();
		ads.showGameOverAds();
		ads.showMainmenuAds();
		string[] lines = output.ToString().Split('\n');
		Assert.Equal(2, lines.Count(l => l.Contains("ad shown: game-over")));
		Assert.Single(lines, l => l.Contains("ad shown: main-menu"));
	}

	[Fact]
	public void LookAtZeroFacesTheMainCamera() {
		// With the camera at x 10, the looker's forward must point along +x, toward the camera.
		new GameObject("Main Camera").transform.position = new Vector3(10, 0, 0);
		LookAtZero looker = Active<LookAtZero>("Looker");
		Engine.Frame(0.05f);
		Assert.InRange(looker.transform.forward.x, 0.99f, 1.01f);
	}

	[Fact]
	public void GetOrAddComponentReusesOrAdds() {
		GameObject go = new GameObject("Box");
		CapsuleCollider added = go.transform.GetOrAddComponent<CapsuleCollider>();
		Assert.NotNull(added);
		// A second call must return the component the first call added rather than add another.
		Assert.Same(added, go.transform.GetOrAddComponent<CapsuleCollider>());
	}
}
