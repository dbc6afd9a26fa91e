/*
 * Runs the shop screen: each enable refreshes the cash and grenade labels and makes already-owned
 * purchases non-interactable. Buy buttons start a store purchase or, with testing set, grant cash
 * at once; video buttons record which reward is wanted and then show a rewarded ad. Store results
 * return through PurchaseSuccessful and PurchaseFailed, and ad results through
 * RewardedVideoComplete. Cash, grenades, the health factor and the unlock flags live in player
 * prefs, which this class shares with the menu and weapon screens.
 */
using UnityEngine;
using UnityEngine.UI;
  
public class StoreHandlerScript : MonoBehaviour, IGSSInAppPurchases, RewardedVideoListenrer {

	/// <summary>
	/// When true, purchases and rewarded videos are skipped and rewards are granted immediately.
	/// </summary>
	public bool testing;

	public int priceOfHealth;
	public int priceOfGernades;
	public GameObject DoubleHealthBtn;
	public Text WarningText;
	public GameObject TextDialogue;
	public Text cashText;
	public Text gernadeText;

	/// <summary>
	/// forCash and forGernade choose which reward the next completed video pays; each video button
	/// sets exactly one of them.
	/// </summary>
	public bool forCash;
	public bool forGernade;
	public Button unlockAllLevels;
	public Button unlockAllWeapons;
	public Button unlockEverything;
	public Button removeAds;

	public Menus_Script_Handler menuScript; 
	// Use this for initialization
	void OnEnable () {
		
		// A stored factor of 2 means double health is already owned, so its button is hidden; the
		// default of 1 keeps it shown.
		if(PlayerPrefs.GetInt(MyGameConstants.healthFactor, 1) == 2)
		{
			DoubleHealthBtn.SetActive(false);
		}
			cashText.text = MyGameConstants.getCash().ToString();
		gernadeText.text = PlayerPrefs.GetInt(MyGameConstants.gernadesQuantity, 0).ToString();

		CheckOtherStuff();
	}
	void CheckOtherStuff()
	{
		// Levels count as fully unlocked when the stored level count equals the menu's level array
		// length; with 20 levels, a stored 20 disables this button.
		unlockAllLevels.interactable = PlayerPrefs.GetInt(MyGameConstants.unlockedLevelPref, 1) != menuScript.level.Length;
		unlockAllWeapons.interactable = (!menuScript.WeaponSelection.GetComponent<WeaponSelectionScript>().areAllWeaponsUnlocked());
		Debug.Log("AreWeaponsUnlocked: " + (!menuScript.WeaponSelection.GetComponent<WeaponSelectionScript>().areAllWeaponsUnlocked()));
		removeAds.interactable = PlayerPrefs.GetInt("RemoveAds", 0) != 1;
		// Unlock everything stays clickable while at least one of its three parts can still be
		// bought.
		unlockEverything.interactable = (unlockAllLevels.interactable || unlockAllWeapons.interactable || removeAds.interactable);
	}
	void Disable()
	{
		WarningText.gameObject.SetActive(false);
	}
	public void BuyButtonClicked(int pack){

		
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		if(!testing){
			// Pack numbers are offset by one because store entry 0 is the remove-ads item, so pack
			// 1 buys SKUS[2], the 7500 cash item; the reward arrives later through
			// PurchaseSuccessful.
			PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[pack+1].ID, this);
		}
		else{
			CustomAnalytics.logDesignEvent("Five_Hundred_Cash");
			// Test mode pays 500 per pack number, so pack 2 adds 1000 cash regardless of the store
			// amounts.
			MyGameConstants.AddCash(500*pack);
			cashText.text = MyGameConstants.getCash().ToString();

		}
	}
	public void WatchVideoClickedForCash(){
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		// The flags are set before the video is shown because the reward is paid only when
		// RewardedVideoComplete is called back.
		forCash = true;
		forGernade = false;
		
			if(!testing){
			AdsUtility.showRewardedVideo(this);	
		}
		else{
			Add200Cash();
		}
		

	}
	public void WatchVideoClickedForGernades(){
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		 forCash = false;
		forGernade = true;
		
			if(!testing){
			AdsUtility.showRewardedVideo(this);	
		}
		else{
			Add1Gernades();
		}
		
	}
	public void DoubleHealth()
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		// Cash must be strictly greater than the price, and equal cash takes the warning branch;
		// either way the result dialogue opens and the cash label is refreshed.
		if(MyGameConstants.getCash()>priceOfHealth)
		{
			PlayerPrefs.SetInt(MyGameConstants.healthFactor,2);
			MyGameConstants.SetCash(MyGameConstants.getCash() - priceOfHealth);
			WarningText.text="You have successfully bought Double health for Cash: " +priceOfHealth;
			DoubleHealthBtn.SetActive(false);
		}
		else
		{
			WarningText.text="Dont have Enough Cash: " + priceOfHealth ;
		}
		WarningDialogue(true);
		cashText.text = MyGameConstants.getCash().ToString();
	}
	public void Buy3Gernades()
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		if(MyGameConstants.getCash()>priceOfGernades)
		{
			// Adds 3 to the stored grenade count, starting from 0 if none is stored.
			PlayerPrefs.SetInt(MyGameConstants.gernadesQuantity, PlayerPrefs.GetInt(MyGameConstants.gernadesQuantity,0) + 3);
			MyGameConstants.SetCash(MyGameConstants.getCash() - priceOfGernades);
			WarningText.text="You have successfully bought 3 Gernades for Cash: " +priceOfGernades;
		}
		else
		{
			WarningText.text="Dont have Enough Cash: " + priceOfGernades ;
		}
		WarningDialogue(true);
		gernadeText.text = PlayerPrefs.GetInt(MyGameConstants.gernadesQuantity, 0).ToString();
		cashText.text = MyGameConstants.getCash().ToString();
	}

	/// <summary>
	/// Reached through the listener passed to showRewardedVideo; pays whichever reward the last
	/// video button selected.
	/// </summary>
	public void RewardedVideoComplete()
	{
		if(forCash)
			Add200Cash();

		if(forGernade)
			Add1Gernades();
	}
	void Add1Gernades()
	{
		PlayerPrefs.SetInt(MyGameConstants.gernadesQuantity, PlayerPrefs.GetInt(MyGameConstants.gernadesQuantity, 0) + 1);
		gernadeText.text = PlayerPrefs.GetInt(MyGameConstants.gernadesQuantity, 0).ToString();
	}
	void Add200Cash()
	{

		MyGameConstants.AddCash(200);
		cashText.text = MyGameConstants.getCash().ToString();
	}
	public void WarningDialogue(bool show)
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		TextDialogue.SetActive(show);
	}

	public void PurchaseSuccessful (string Id) {
		// Products are matched by position in SKUS: 0 remove ads, 1 all levels, 2 to 4 cash packs
		// of 7500, 17500 and 37500, 5 all weapons, 6 everything. The checks are independent ifs,
		// and each unlock path calls CheckOtherStuff so bought buttons turn non-interactable.
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[0].ID)){
			CustomAnalytics.logDesignEvent("RemoveAds_Purchased");
			AdsUtility.removeAds();
			menuScript.RemoveAdsButton.SetActive(false);
			CheckOtherStuff();
		}
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[1].ID)){
			CustomAnalytics.logDesignEvent("UnlockAll_Levels_Purchased");
			PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, menuScript.level.Length);
			menuScript.level_selection_initaliztion();
			CheckOtherStuff();
		}
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[2].ID)){
			CustomAnalytics.logDesignEvent("SeventyFiveHundred_cash");
			MyGameConstants.AddCash(7500);
			cashText.text = MyGameConstants.getCash().ToString();
		}
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[3].ID)){
			CustomAnalytics.logDesignEvent("17500_cash");
			MyGameConstants.AddCash(17500);
			cashText.text = MyGameConstants.getCash().ToString();
		}
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[4].ID)){
			CustomAnalytics.logDesignEvent("37500_Cash");
			MyGameConstants.AddCash(37500);
			cashText.text = MyGameConstants.getCash().ToString();
		}
		if(Id.Equals(PELDERIXInAppPurchases.instance.SKUS[5].ID)){
			CustomAnalytics.logDesignEvent("UnlockAllWeapons");
			Debug.Log("UnlockAllWeapons");
			menuScript.WeaponSelection.GetComponent<WeaponSelectionScript>().UnlockAllWeapons();
			CheckOtherStuff();
		}
		// Unlock everything repeats the remove-ads, all-levels and all-weapons steps in one pass.
		if (Id.Equals (PELDERIXInAppPurchases.instance.SKUS [6].ID)) {
			CustomAnalytics.logDesignEvent("Buying_unlockEverything");
			AdsUtility.removeAds();
			
			menuScript.RemoveAdsButton.SetActive(false);
			PlayerPrefs.SetInt(MyGameConstants.unlockedLevelPref, menuScript.level.Length);
			menuScript.level_selection_initaliztion();
			menuScript.WeaponSelection.GetComponent<WeaponSelectionScript>().UnlockAllWeapons();
			CheckOtherStuff();
		}
	}

	/// <summary>
	/// A failed or canceled purchase only logs which item it was; no prefs or UI change.
	/// </summary>
	public void PurchaseFailed (string Id) {
		if(PELDERIXInAppPurchases.instance.SKUS[0].ID.Equals(Id)){
			Debug.Log("######################## Remove Ads InApp Canceled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[1].ID.Equals(Id)){
			Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[2].ID.Equals(Id)){
			Debug.Log("######################## Buy 7500 Cash Cancelled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[3].ID.Equals(Id)){
			Debug.Log("######################## Buy 175000 Cash Cancelled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[4].ID.Equals(Id)){
			Debug.Log("######################## Buy 37500 Cash Cancelled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[5].ID.Equals(Id)){
			Debug.Log("######################## Buy UnlockAllWeapons Cancelled ###########################");
		}
		if(PELDERIXInAppPurchases.instance.SKUS[6].ID.Equals(Id)){
			Debug.Log("######################## Buy UnlockEverything Cancelled ###########################");
		}


	}
}
