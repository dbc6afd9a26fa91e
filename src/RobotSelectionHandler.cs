/*
 * Runs the character selection screen. The player browses six robots, indices 0 to 5, with arrow
 * buttons; each robot's stat bars and cost come from parallel arrays indexed by currentRobot.
 * Ownership is kept in PlayerPrefs: robot 0 always counts as owned, and robots 1 to 5 are owned
 * when their robot key holds 1. Robots are bought with coins stored under the XP key; all can be
 * unlocked through an in-app purchase, and a rewarded video earns 400 coins. The first time the
 * screen opens, a one-off tutorial leads through Buy, Yes and Ok with pulsing buttons, and
 * OkButtonClicked then restores the normal screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotSelectionHandler : MonoBehaviour,IGSSInAppPurchases,RewardedVideoListenrer {
	/// <summary>
	/// Index into robotSprites and every detail array. The arrows allow 0 to 5, so each array needs
	/// at least six entries.
	/// </summary>
	public int currentRobot=0;
	/// <summary>
	/// Copy of the XP balance, refreshed by SetTotalCoins and used by OntoSpecificCharacter.
	/// </summary>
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
	public GameObject levelSelection, levelSelectionCam;
	private bool isShowingTutorial=false;

	public GameObject selectedImage;

	/// <summary>
	/// Product identifier sent with the purchase request and matched again in PurchaseSuccessful.
	/// </summary>
	private string unlockAllRobots="com.ixvorio.battle.unknown.players.survival.shooting.game.unlock_all_characters";

	public static RobotSelectionHandler rsh;

	public  delegate void BackPressed();
	public static event BackPressed OnBackPressed;

	public Sprite BuySprite;
	public Sprite UnlockSprite;
	public Text ConfirmationText;
	public Text PurchaseText;
	public GameObject FreeOfCost;
	public int robot_index,charnumber;

	void Awake()
	{
		// The static reference is set before the object deactivates itself, so other scripts can
		// reach the screen while it starts hidden.
		rsh = this;

		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// Every time the screen opens it starts again from the first robot, whatever was shown
		// before.
		currentRobot = 0;

		HideAllRobots();
		SetTotalCoins();
		ShowDetailsofRobot(currentRobot);
		SwitchButtons(currentRobot);
		HideUnlockAllButton();
		ManageArrowButtons();

		// The flag is written before the tutorial runs, so the tutorial appears only once even if
		// the player leaves partway.
		if(PlayerPrefs.GetInt(MyGameConstants.RobotSelectionFirstTime,0)==0)
		{
			PlayerPrefs.SetInt(MyGameConstants.RobotSelectionFirstTime, 1);
			isShowingTutorial=true;
			// Swaps in the free-unlock art and wording for the tutorial; OkButtonClicked puts the
			// buy versions back.
			buyButton.GetComponent<Image>().sprite=UnlockSprite;
			ConfirmationText.text="You want to unlock this character?";
			FreeOfCost.SetActive(true);
			PurchaseText.text="Character Unlocked!";
			// Leaves only the Buy, Yes and Ok path usable during the tutorial, because those
			// buttons are not in the disabled list.
			SetButtonInteractAbles(false);
			selectedImage.SetActive(false);
			// Robot 0 counts as owned, so SwitchButtons has just shown Select; these lines
			// override it to show Buy for the tutorial.
			selectButton.SetActive(false);
			selectedImage.SetActive(false);
			buyButton.SetActive(true);
			buyButton.GetComponent<Animation>().Play();
		}
	}
	void SetButtonInteractAbles(bool val)
	{
		selectButton.GetComponent<Button>().interactable=val;
		backButton.GetComponent<Button>().interactable=val;
		unloackAllButton.GetComponent<Button>().interactable=val;
		rightArrow.GetComponent<Button>().interactable=val;
		leftArrow.GetComponent<Button>().interactable=val;

		noButton.GetComponent<Button>().interactable=val;
		watchVideoButton.GetComponent<Button>().interactable=val;

	}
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
		// The coin balance lives under the XP key; the same value is spent in YesClicked and
		// credited in RewardedVideoComplete.
		totalCoins=PlayerPrefs.GetInt(MyGameConstants.XP,0);
		totalCoinsText.text=totalCoins.ToString();
	}

	public void SwitchButtons(int index)
	{

		// Robot 0 always passes this check, and robots 1 to 5 pass only when their flag is 1. Any
		// other index falls through to Buy.
		if (index == 0 || (index == 1 && PlayerPrefs.GetInt (MyGameConstants.robot1, 0) == 1) || (index == 2 && PlayerPrefs.GetInt (MyGameConstants.robot2, 0) == 1)|| (index == 3 && PlayerPrefs.GetInt (MyGameConstants.robot3, 0) == 1)|| (index == 4 && PlayerPrefs.GetInt (MyGameConstants.robot4, 0) == 1)||(index == 5 && PlayerPrefs.GetInt (MyGameConstants.robot5, 0) == 1)) 
		{
			// GetInt without a default returns 0 when the key is unset, so on a fresh install
			// robot 0 shows as selected.
			if (PlayerPrefs.GetInt (MyGameConstants.prev_robot) == index) {
				print ("con--1");
				selectButton.SetActive (true);
				selectedImage.SetActive (true);
				buyButton.SetActive (false);
			} else {
				print ("con--2");
				selectButton.SetActive (true);
				selectedImage.SetActive (false);
				buyButton.SetActive (false);

			}
			
		} 
		else 
		{

				selectButton.SetActive (false);
				selectedImage.SetActive (false);
				buyButton.SetActive (true);

		}

		
	}

	public void SelectClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		MyGameConstants.currentRobot = currentRobot;
		// Finds the last active sprite. Browsing leaves only the current robot's sprite active, so
		// charnumber normally equals currentRobot.
		for (int i = 0; i < robotSprites.Length; i++) 
		{
			if(robotSprites[i].activeInHierarchy==true)
			{
				charnumber = i;
			}
		}

		// The character choice is saved only when the robot is owned, that is when Buy is hidden,
		// but prev_robot is saved either way.
		if(!buyButton.activeInHierarchy)
		{
			PlayerPrefs.SetInt (MyGameConstants.characterPrefs,charnumber);	
		}
		PlayerPrefs.SetInt (MyGameConstants.prev_robot, currentRobot);	
		MyGameConstants.PlayLevel=true;
		Resources.UnloadUnusedAssets();
        MyGameConstants.HalloweenMode = false;
        Menus_Script_Handler.msh.playButton();
	}

	public void BackClicked()
	{
		SoundManager_Script._instance.buttonClickSound ();
		MyGameConstants.isWatchVideoLevel = false;
		MyGameConstants.PlayLevel=false;
		Menus_Script_Handler.msh.main_menu_screen.SetActive (true);
		gameObject.SetActive (false);
	}
	public void HideUnlockAllButton()
	{
		
		// Hidden only when all five flags are 1; nothing on this screen shows the button again.
		if(PlayerPrefs.GetInt (MyGameConstants.robot1, 0) == 1 && PlayerPrefs.GetInt (MyGameConstants.robot2, 0) == 1 && PlayerPrefs.GetInt (MyGameConstants.robot3, 0) == 1 && PlayerPrefs.GetInt (MyGameConstants.robot4, 0) == 1 && PlayerPrefs.GetInt (MyGameConstants.robot5, 0) == 1)
		{
			unloackAllButton.SetActive (false);
		}
	}
	public void unlockAllButtonClicked()
	{
			SoundManager_Script._instance.buttonClickSound();
			Debug.Log("Going to Purchase " + unlockAllRobots);
			PELDERIXInAppPurchases.PurchaseItem (unlockAllRobots, this);
	}

	public void PurchaseSuccessful(string id)
	{
		// Ignores any product other than unlock-all.
		if (id.Equals (unlockAllRobots))
		{
			PlayerPrefs.SetInt (MyGameConstants.robot1, 1);
			PlayerPrefs.SetInt (MyGameConstants.robot2, 1);
			PlayerPrefs.SetInt (MyGameConstants.robot3, 1);
			PlayerPrefs.SetInt (MyGameConstants.robot4, 1);
			PlayerPrefs.SetInt (MyGameConstants.robot5, 1);
			
			HideUnlockAllButton();
			// Redraws the current robot so it switches from Buy to Select straight away.
			SwitchButtons(currentRobot);
			InAppsPreferencesHandler.InappsInstance.StoreButtonChecker ();
			Debug.Log ("Unlock All Robots Purchased");
		}

	}
	public void PurchaseFailed(string id)
	{

	}

	public void watchVideoToGetCoins()
	{
		AdsUtility.showRewardedVideo(this);
		SoundManager_Script._instance.buttonClickSound();
		// Coins are not added here; they are credited only when RewardedVideoComplete is called.
		MyGameConstants.addCoins=true;
		
	}
	public void RewardedVideoComplete() {
	  
		Debug.Log("Adding Coins");
		// Adds 400 both to the spendable balance and to the lifetime total; only the spendable
		// balance goes down when a robot is bought.
		PlayerPrefs.SetInt(MyGameConstants.XP, PlayerPrefs.GetInt (MyGameConstants.XP,0)+400);
		PlayerPrefs.SetInt(MyGameConstants.totalCoinsEarned, PlayerPrefs.GetInt (MyGameConstants.totalCoinsEarned,0)+400);
		SetTotalCoins();
	}

	private void ManageArrowButtons()
	{
		rightArrow.SetActive (false);
		leftArrow.SetActive (false);

		// The right arrow shows for 0 to 4 and the left for 1 to 5, which keeps browsing inside 0
		// to 5 since ArrowClicked itself has no bounds check.
		if ((currentRobot == 0) || (currentRobot == 1) || (currentRobot == 2) || (currentRobot == 3) || (currentRobot == 4))
		{
			rightArrow.SetActive (true);
		} 

		if((currentRobot == 1) || (currentRobot == 2) || (currentRobot == 3) || (currentRobot == 4) || (currentRobot == 5))
		{
			leftArrow.SetActive (true);
		}
	}

	public void ArrowClicked(bool isLeft)
	{
		SoundManager_Script._instance.buttonClickSound ();
		if (isLeft)
		{
			currentRobot--;
			Debug.Log (currentRobot);
		} else
		{
			currentRobot++;
			Debug.Log (currentRobot);
		}
		HideAllRobots ();
		ShowDetailsofRobot(currentRobot);
		SwitchButtons (currentRobot);	
		ManageArrowButtons ();
	}
	public void OntoSpecificCharacter() {
		int targetRobot=0;
		// Chooses a target tier from the coin balance, then presses right that many times from the
		// current robot. For example, 3500 coins gives 2, so starting from robot 0 the screen
		// lands on robot 2.
		if (totalCoins >= 2200 && totalCoins < 3100) {
			targetRobot = 1;
		} else if (totalCoins >= 3100 && totalCoins < 5000) {
			targetRobot = 2;
		} else if (totalCoins >= 5000 && totalCoins < 6200) {
			targetRobot = 3;
		} else if (totalCoins >= 6200 && totalCoins < 7400) {
			targetRobot = 4;
		} else if (totalCoins >= 7400) {
			targetRobot = 5;
		} else {
			targetRobot = 0;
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
		// In the tutorial, stops the Buy pulse, resets its scale and starts the Yes pulse to point
		// at the next step.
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
		// The tutorial branch charges nothing and sets no flag; robot 0 is already owned, so it
		// only shows the success dialog.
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
			// There is no branch for 0: outside the tutorial its Buy button never appears, because
			// SwitchButtons treats it as owned.
			if (currentRobot == 1)
			{
				PlayerPrefs.SetInt (MyGameConstants.robot1, 1);
			} else if (currentRobot == 2) 
			{
				PlayerPrefs.SetInt (MyGameConstants.robot2, 1);
			} else if (currentRobot == 3)
			{
				PlayerPrefs.SetInt (MyGameConstants.robot3, 1);
			}else if (currentRobot == 4)
			{
				PlayerPrefs.SetInt (MyGameConstants.robot4, 1);
			}else if (currentRobot == 5)
			{
				PlayerPrefs.SetInt (MyGameConstants.robot5, 1);
			}
			
			// Deducts the price from the stored balance; for example, 5000 coins minus a cost of
			// 3100 leaves 1900.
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
		// Ending the tutorial restores the buy wording, re-enables navigation and redraws the
		// screen the same way OnEnable does.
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
