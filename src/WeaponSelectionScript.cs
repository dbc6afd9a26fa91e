/*
 * Drives the weapon picker: left and right buttons cycle a single visible weapon and its name, and
 * the buy, lock and select images follow whether that weapon is owned. Ownership is a player-prefs
 * flag per weapon whose key is weaponsPref plus the index plus 2, so index 0 uses suffix 2, which
 * Awake always sets, making the first weapon free. Buying spends cash, selecting saves the index
 * and loads another scene, and the shop reads and sets all flags through areAllWeaponsUnlocked and
 * UnlockAllWeapons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WeaponSelectionScript : MonoBehaviour {

	/// <summary>
	/// Indexed by weapon position, so it needs an entry for each element of _weapons; index 0 costs
	/// nothing.
	/// </summary>
	public int[] _prices = {0,2500,4750,8000,12000,15000};
	public Text TotalCashText;
	public Text PriceText;
	public int maxWeapons=6;
	public GameObject[] _weapons;
	public GameObject[] _weaponNames;
	public GameObject _loadingObject;
	public GameObject _lockedImage;
	public GameObject _buyImage;
	public GameObject _selectImage;
	public GameObject _dialogue;
	public GameObject _notEnoughCoins;
	public GameObject _storeDialogue;

	private int _currentWeapon;
	private int _lastSelectedWeapon;
	public GameObject _unlockAllWeapons;

	public Menus_Script_Handler menuScript; 


	void Awake () {
		maxWeapons = _weapons.Length;
		PlayerPrefs.SetInt(MyGameConstants.weaponsPref+2, 1);
		// The last equipped index, default 0, is shown first and must be below the length of
		// _weapons.
		_lastSelectedWeapon = _currentWeapon = PlayerPrefs.GetInt(MyGameConstants.equippedWeapon, 0);
		_weapons[_currentWeapon].transform.parent.gameObject.SetActive(true);
		PriceText.text = _prices[_currentWeapon].ToString(); 
		ChangeCurrentWeapon();
		_dialogue.SetActive(true);
		_notEnoughCoins.SetActive(false);
		TotalCashText.text = MyGameConstants.getCash().ToString();
	}
	void OnEnable()
	{
		_unlockAllWeapons.SetActive(!areAllWeaponsUnlocked());
	}

	void OnDisable()
	{
	}

	public void RightButtonPressed()
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		_currentWeapon++;
		// Wraps around: with 6 weapons, right on index 5 returns to 0, and left on index 0 goes to
		// 5.
		if(_currentWeapon>=maxWeapons)
		{
			_currentWeapon = 0;
		}
		ChangeCurrentWeapon();
	}
	public void LeftButtonPressed()
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		_currentWeapon--;
		if(_currentWeapon<0)
		{
			_currentWeapon = maxWeapons-1;
		}
		ChangeCurrentWeapon();
	}
	private void ChangeCurrentWeapon()
	{
		for(int i =0; i<maxWeapons;i++)
		{
			if(i==_currentWeapon)
			{
				_weapons[i].SetActive(true);
				_weaponNames[i].SetActive(true);
			}
			else
			{
				_weapons[i].SetActive(false);
				_weaponNames[i].SetActive(false);
			}
		}	
		SetPrices();
	}
	public void SelectButtonPressed()
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		_weapons[_currentWeapon].transform.parent.gameObject.SetActive(false);
		AdsUtility.showAd(false);
		_loadingObject.SetActive(true);
		PlayerPrefs.SetInt(MyGameConstants.equippedWeapon, _currentWeapon);
		// The choice is saved, ads hidden and the loading object shown before the scene at build
		// index 2 loads.
		SceneManager.LoadScene(2);
	}
	public void BuyWeapon()
	{
		// Equal cash is enough here; on a shortfall the picker is hidden and the not-enough-coins
		// panel shown instead.
		if(MyGameConstants.getCash()>=_prices[_currentWeapon])
		{
			PlayerPrefs.SetInt(MyGameConstants.weaponsPref+(_currentWeapon+2).ToString(), 1);
			MyGameConstants.SetCash(MyGameConstants.getCash()-_prices[_currentWeapon]);
			TotalCashText.text = MyGameConstants.getCash().ToString();
			SetPrices();
		}
		else
		{
			_dialogue.SetActive(false);
			_notEnoughCoins.SetActive(true);
			_weapons[_currentWeapon].transform.parent.gameObject.SetActive(false);
		}

	}
	public void SetPrices()
	{
		// A missing flag counts as locked and shows the price, buy and lock images; an owned
		// weapon shows only the select image with an empty price.
		if(PlayerPrefs.GetInt(MyGameConstants.weaponsPref+(_currentWeapon+2).ToString(), 0) == 0)
		{
			PriceText.text = _prices[_currentWeapon].ToString() ;
			_buyImage.SetActive(true);
			_lockedImage.SetActive(true);
			_selectImage.SetActive(false);
		}
		else
		{
			_buyImage.SetActive(false);
			_lockedImage.SetActive(false);
			_selectImage.SetActive(true);
			PriceText.text = "";
		}
	}

	public void onStoreClick(bool show)
	{
		if(SoundManager_Script._instance != null) SoundManager_Script._instance.buttonClickSound();
		_storeDialogue.SetActive(show);

		// The weapon model and dialogue toggle opposite to the store only while this picker is
		// active in the hierarchy.
		if(gameObject.activeInHierarchy)
		{
			_weapons[_currentWeapon].transform.parent.gameObject.SetActive(!show);
			_dialogue.SetActive(!show);
		}
	
	}

	public void UnlockAllWeapons()
	{
		for(int i=0;i<maxWeapons;i++)
		{
			PlayerPrefs.SetInt(MyGameConstants.weaponsPref+(i+2).ToString(), 1);
		}

		_unlockAllWeapons.SetActive(false);
		ChangeCurrentWeapon();
	}

	public bool areAllWeaponsUnlocked()
	{
		// Returns false at the first weapon whose flag is 0 or missing.
		for(int i=0;i<maxWeapons;i++)
		{
			 if( PlayerPrefs.GetInt(MyGameConstants.weaponsPref+(i+2).ToString(), 0) == 0)
			 {
			 	return false;
			 }
		}

		return true;
	}
}
