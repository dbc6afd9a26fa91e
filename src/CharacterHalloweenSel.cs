/*
 * Runs the Halloween character screen. It shows one character at a time with four stat bars and a
 * cost, and lets the player buy it with the coins kept under MyGameConstants.XP. The player can
 * also pick it for a Halloween level, unlock all five through the billing service, or earn 400
 * coins per rewarded video. Unlocks are PlayerPrefs keys, one per character 1 to 5, and character
 * 0 counts as always unlocked. OnEnable resets to character 0, and every button then redraws
 * through the same helpers. The first opening ever plays a guided buy sequence that charges no
 * coins.
 */
using UnityEngine;
using UnityEngine.UI;

//Character selection for the Halloween mode, on the Halloween keys of MyGameConstants
public class CharacterHalloweenSel : MonoBehaviour,IGSSInAppPurchases,RewardedVideoListenrer {
	public int currentRobot=0;
	private int totalCoins=0;
	public Image stamina,health,energy,power;
	public Text cost;
	public float[] staminaDetails,healthDetails,energyDetails,powerDetails;
	public int[] costDetails;
	public Text totalCoinsText;
	public GameObject selectButton,buyButton,unloackAllButton,rightArrow,leftArrow,backButton,yesButton,noButton,okButton;
	public GameObject watchVideoButton;
	public GameObject[] robotSprites;
	public GameObject confirmationDialogue,purchaseSuccessfulDialogue,notEnoughCoinsDialogue;
	private bool isShowingTutorial=false;

	public GameObject selectedImage;

	public static CharacterHalloweenSel chs;

	public Sprite BuySprite;
	public Sprite UnlockSprite;
	public Text ConfirmationText;
	public Text PurchaseText;
	public GameObject FreeOfCost;
	public int charnumber;

	/// <summary>
	/// The slots line up with the character index. Slot 0 is never read, since IsUnlocked returns
	/// early for 0 and the writers start at 1.
	/// </summary>
	private string[] robotKeys={"",MyGameConstants.robot1halloween,MyGameConstants.robot2halloween,MyGameConstants.robot3halloween,MyGameConstants.robot4halloween,MyGameConstants.robot5halloween};

	void Awake()
	{
		chs = this;

		// The screen hides itself at start and stays hidden until a menu activates it. chs stays
		// set either way.
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		currentRobot = 0;

		HideAllRobots();
		SetTotalCoins();
		ShowDetailsofRobot(currentRobot);
		SwitchButtons(currentRobot);
		HideUnlockAllButton();
		ManageArrowButtons();

		// The flag is saved at once, so the tutorial shows only on the first opening.
		if(PlayerPrefs.GetInt(MyGameConstants.RobotSelectionFirstTimeHalloween,0)==0)
		{
			PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTimeHalloween, 1);
			isShowingTutorial=true;
			buyButton.GetComponent<Image>().sprite=UnlockSprite;
			ConfirmationText.text="You want to unlock this character?";
			FreeOfCost.SetActive(true);
			PurchaseText.text="Character Unlocked!";
			// The buy, yes and ok buttons are left out, so the tutorial can be followed only
			// through them.
			SetButtonInteractAbles(false);
			selectedImage.SetActive(false);
			selectButton.SetActive(false);
			buyButton.SetActive(true);
			buyButton.GetComponent<Animation>().Play();
		}
	}
	void SetButtonInteractAbles(bool val)
	{
		foreach(GameObject button in new GameObject[]{selectButton,backButton,unloackAllButton,rightArrow,leftArrow,noButton,watchVideoButton})
		{
			button.GetComponent<Button>().interactable=val;
		}
	}
	/// <summary>
	/// The index must be valid in all five arrays and in robotSprites, which have six entries each.
	/// </summary>
	void ShowDetailsofRobot(int index)
	{
		robotSprites [index].SetActive (true);
		stamina.fillAmount = staminaDetails [index];
		health.fillAmount = healthDetails [index];
		energy.fillAmount = energyDetails [index];
		power.fillAmount = powerDetails [index];
		cost.text = costDetails [index].ToString ();
	}

	public void SetTotalCoins()
	{
		totalCoins=PlayerPrefs.GetInt(MyGameConstants.XP,0);
		totalCoinsText.text=totalCoins.ToString();
	}

	bool IsUnlocked(int index)
	{
		return index == 0 || PlayerPrefs.GetInt (robotKeys [index], 0) == 1;
	}

	public void SwitchButtons(int index)
	{
		selectButton.SetActive (IsUnlocked (index));
		// With no saved choice the key reads 0, so character 0 shows as selected.
		selectedImage.SetActive (IsUnlocked (index) && PlayerPrefs.GetInt (MyGameConstants.prev_robothalloween) == index);
		buyButton.SetActive (!IsUnlocked (index));
	}

	public void SelectClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		MyGameConstants.currentRobotHalloween = currentRobot;
		// HideAllRobots leaves only the current sprite active, so charnumber ends up equal to
		// currentRobot.
		for (int i = 0; i < robotSprites.Length; i++) 
		{
			if(robotSprites[i].activeInHierarchy==true)
			{
				charnumber = i;
			}
		}

		// The character is saved only while the buy button is hidden, that is, while it is
		// unlocked. prev_robothalloween is saved in every case.
		if(!buyButton.activeInHierarchy)
		{
			PlayerPrefs.SetInt (MyGameConstants.characterPrefsHalloween,charnumber);	
		}
		PlayerPrefs.SetInt (MyGameConstants.prev_robothalloween, currentRobot);	
		MyGameConstants.PlayLevelHalloween=true;
		Resources.UnloadUnusedAssets();
		MyGameConstants.HalloweenMode = true;
		Menus_Script_Handler.msh.playButton();
	}

	public void BackClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		MyGameConstants.isWatchVideoLevelHalloween = false;
		MyGameConstants.PlayLevelHalloween=false;
		Menus_Script_Handler.msh.main_menu_screen.SetActive (true);
		gameObject.SetActive (false);
	}
	public void HideUnlockAllButton()
	{
		// The button is hidden only once characters 1 to 5 are all unlocked. Nothing here shows it
		// again.
		if(IsUnlocked(1) && IsUnlocked(2) && IsUnlocked(3) && IsUnlocked(4) && IsUnlocked(5))
		{
			unloackAllButton.SetActive (false);
		}
	}
	public void unlockAllButtonClicked()
	{
		SoundManager_Script._instance.buttonClickSound();
		// SKU 17 is the unlock-all product, and PurchaseSuccessful checks the same index.
		string selectedPID = PELDERIXInAppPurchases.instance.SKUS[17].ID;
		Debug.Log("Going to Purchase " + selectedPID);
		PELDERIXInAppPurchases.PurchaseItem (selectedPID, this);
	}

	public void PurchaseSuccessful(string id)
	{
		// Any other product id is ignored.
		if (id.Equals (PELDERIXInAppPurchases.instance.SKUS[17].ID))
		{
			for (int i = 1; i < robotKeys.Length; i++)
			{
				PlayerPrefs.SetInt (robotKeys [i], 1);
			}
			HideUnlockAllButton();
			SwitchButtons(currentRobot);
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ();
			Debug.Log ("Unlock All Halloween Characters Purchased");
		}
	}
	public void PurchaseFailed(string id)
	{

	}

	public void watchVideoToGetCoins()
	{
		AdsUtility.showRewardedVideo(this);
		SoundManager_Script._instance.buttonClickSound();
		MyGameConstants.addCoinsHalloween=true;
	}
	public void RewardedVideoComplete() {
		Debug.Log("Adding Coins");
		// Both the spendable coins and the lifetime total rise by 400. For example, 1000 becomes
		// 1400.
		PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt (MyGameConstants.XP,0)+400);
		PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt (MyGameConstants.totalCoinsEarned,0)+400);
		SetTotalCoins();
	}

	private void ManageArrowButtons()
	{
		// With six sprites, the right arrow hides at index 5 and the left arrow at 0. These limits
		// are what keep ArrowClicked within range.
		rightArrow.SetActive (currentRobot < robotSprites.Length - 1);
		leftArrow.SetActive (currentRobot > 0);
	}

	public void ArrowClicked(bool isLeft)
	{
		SoundManager_Script._instance.buttonClickSound ();
		currentRobot += isLeft ? -1 : 1;
		HideAllRobots ();
		ShowDetailsofRobot(currentRobot);
		SwitchButtons (currentRobot);	
		ManageArrowButtons ();
	}
	/// <summary>
	/// This steps right to the dearest character the coins cover. With 4000 coins against the costs
	/// 0, 2200, 3100, 5000 and so on, targetRobot stops at 2. The steps count from the current
	/// character and use the coin total from the last SetTotalCoins.
	/// </summary>
	public void OntoSpecificCharacter() {
		int targetRobot=0;
		while (targetRobot < costDetails.Length - 1 && totalCoins >= costDetails [targetRobot + 1])
		{
			targetRobot++;
		}

		for(int i=0;i<targetRobot;i++)
		{
			ArrowClicked (false);
		}
	}
	private void HideAllRobots()
	{
		for (int i = 0; i < robotSprites.Length; i++) 
		{
			robotSprites [i].SetActive (false);
		}
	}

	public void BuyClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		confirmationDialogue.SetActive (true);
		// In the tutorial the pulse passes from the buy button to the yes button. Then ok takes it
		// in YesClicked.
		if (isShowingTutorial==true) {
			buyButton.GetComponent<Animation>().Stop();
			buyButton.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			yesButton.GetComponent<Animation>().Play();
		}
	}

	public void YesClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		confirmationDialogue.SetActive (false);
		// The tutorial branch shows success without checking coins or setting an unlock key.
		if (isShowingTutorial==true) {
			SetTotalCoins();
			SwitchButtons (currentRobot);
			HideUnlockAllButton ();
			purchaseSuccessfulDialogue.SetActive (true);
			yesButton.GetComponent<Animation>().Stop();
			yesButton.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			okButton.GetComponent<Animation>().Play();
		} else if (PlayerPrefs.GetInt(MyGameConstants.XP,0) >= costDetails [currentRobot])
		{
			// Character 0 costs 0 and needs no key.
			if (currentRobot > 0)
			{
				PlayerPrefs.SetInt (robotKeys [currentRobot], 1);
			}
			PlayerPrefs.SetInt (MyGameConstants.XP, PlayerPrefs.GetInt (MyGameConstants.XP, 0) - costDetails [currentRobot]);

			SetTotalCoins();
			SwitchButtons (currentRobot);
			HideUnlockAllButton ();
			purchaseSuccessfulDialogue.SetActive (true);
		}
		else 
		{
			notEnoughCoinsDialogue.SetActive(true);
		}
	}

	public void NoClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();

		confirmationDialogue.SetActive (false);
	}

	public void OkButtonClicked(bool isNotEnoughCoinsDialogue)
	{
		SoundManager_Script._instance.buttonClickSound ();
		if (isNotEnoughCoinsDialogue) 
		{
			notEnoughCoinsDialogue.SetActive (false);
		} else
		{
			purchaseSuccessfulDialogue.SetActive (false);
		}
		// Ending the tutorial restores the normal buy texts, re-enables the buttons and redraws
		// the whole screen.
		if (isShowingTutorial==true) {
			buyButton.GetComponent<Image>().sprite=BuySprite;
			ConfirmationText.text="You want to buy this character?";
			FreeOfCost.SetActive(false);
			PurchaseText.text="Character Purchased!";
			SetButtonInteractAbles(true);
			isShowingTutorial=false;
			okButton.GetComponent<Animation>().Stop();
			okButton.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			HideAllRobots ();
			SetTotalCoins();
			ShowDetailsofRobot (currentRobot);
			SwitchButtons (currentRobot);
			HideUnlockAllButton ();
			ManageArrowButtons ();
		}
	}
}
