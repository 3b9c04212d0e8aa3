/*
 * Keeps one AdMob interstitial for each of three game moments (game over, level, main menu). Awake
 * creates and starts loading all three. AdsClosed reloads whichever one has just closed so it is
 * ready again. Callers use the show methods, which display an ad only after it has finished
 * loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : SingletonBehaviour<AdsManager>{

	/// <summary>
	/// Static, so it is not reset by scene loads. The first AdsManager to wake claims it, and every
	/// later copy destroys itself in Awake.
	/// </summary>
	private static bool objCreated = false;

	public string AdMobUnitIdForGameOver;
	public string AdMobUnitIdForLevel;
	public string AdMobUnitIdForMainMenu;

	private InterstitialAd gameOverAds;
	private InterstitialAd levelAds;
	private InterstitialAd mainmenuAds;
	/// <summary>
	/// One request is built in Awake and reused for every load and reload.
	/// </summary>
	private AdRequest adsReq;

	public enum AdsPos{
		GameLaunch,
		MainMenu,
		GameOver,
		LevelAds,
		FreeGames
	}

	void Awake(){
		if(!objCreated){
			objCreated = true;
			_instance = this;
			// Keeps the manager alive across scene loads so the loaded ads are not lost.
			DontDestroyOnLoad(_instance);
			// game Over
			adsReq = new AdRequest.Builder().Build();

			// Each slot is created, starts loading and subscribes AdsClosed, which rebuilds that
			// slot after each showing.
			if(gameOverAds == null){
				gameOverAds = new InterstitialAd(AdMobUnitIdForGameOver);
				gameOverAds.LoadAd (adsReq);
				gameOverAds.AdClosed += (AdsClosed);
			} 
			if(levelAds == null){
				levelAds = new InterstitialAd(AdMobUnitIdForLevel);
				levelAds.LoadAd (adsReq);
				levelAds.AdClosed += (AdsClosed);
			} 
			if(mainmenuAds == null){
				mainmenuAds = new InterstitialAd(AdMobUnitIdForMainMenu);
				mainmenuAds.LoadAd (adsReq);
				mainmenuAds.AdClosed += (AdsClosed);
			} 
		}else{
			// Any later copy is removed at once, so only the first instance stays.
			DestroyImmediate(gameObject);
		}
	}

	/// <summary>
	/// The sender identifies which ad closed; it is destroyed, and only that slot is rebuilt, loaded
	/// again and re-subscribed so it can be shown next time.
	/// </summary>
	private void AdsClosed (object sender, System.EventArgs e){
		Debug.Log ("Ads Close");
		((InterstitialAd)sender).Destroy ();
		if(object.ReferenceEquals(sender, gameOverAds)){
			gameOverAds = new InterstitialAd(AdMobUnitIdForGameOver);
			gameOverAds.LoadAd (adsReq);
			gameOverAds.AdClosed += (AdsClosed);
		}else if(object.ReferenceEquals(sender, levelAds)){
			levelAds = new InterstitialAd(AdMobUnitIdForLevel);
			levelAds.LoadAd (adsReq);
			levelAds.AdClosed += (AdsClosed);
		}else if (object.ReferenceEquals(sender, mainmenuAds)){
			mainmenuAds = new InterstitialAd(AdMobUnitIdForMainMenu);
			mainmenuAds.LoadAd (adsReq);
			mainmenuAds.AdClosed += (AdsClosed);
		}
	}

	public void showGameOverAds(){
		Debug.Log ("AshowGameOverAds");
		// If the ad is still loading, nothing is shown and nothing is queued; the call does
		// nothing.
		if(gameOverAds.IsLoaded()){
			gameOverAds.Show ();
		}
	}
	public void showLevelAds(){
		Debug.Log ("showLevelAds");
		if(levelAds.IsLoaded()){
			levelAds.Show ();
		}
	}
	public void showMainmenuAds(){
		Debug.Log ("showMainmenuAds");
		if(mainmenuAds.IsLoaded()){
			mainmenuAds.Show ();
		}

	}
}
