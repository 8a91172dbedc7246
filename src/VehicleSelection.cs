/*
 * Shows one vehicle at a time from GOList at a common spot, stepping through them with arrow keys
 * or buttons and wrapping at both ends. Each step saves "SelectedTruck" as "Truck" plus the index,
 * the key SmoothFollow reads to pick its target, and updates lock state from saved "Vehicle"
 * flags. Buying spends the saved totalScore; Play on a locked vehicle and a failed purchase open a
 * dialog that freezes browsing until ButtonOK. Start switches between two kinds of ad on each
 * visit through a saved flag.
 */
using UnityEngine;
using System.Collections;

public class VehicleSelection : MonoBehaviour {
	
	public GameObject[]	GOList;
	private int _currentID;
	public Transform	GOLocationSpot;

	public UnityEngine.UI.Text totalCash;
	public UnityEngine.UI.Text handling, suspension, topSpeed;
	public UnityEngine.UI.Text price;

	private int				totalEarning;

	public GameObject		lockedInfo;
	public GameObject[] 	lockedBuses;
	public 	int				bus1Price;
	public 	int				bus2Price;
	public 	int				bus3Price;

	public GameObject 		diaBusLocked;

	public bool 			isBusLocked = false;

	private bool			isPlayTrue;
	private bool 			isVehicleLocked =  false;
	public void BackButton()
	{	
		// Loads the scene with the index just before the current one.
		Application.LoadLevel(Application.loadedLevel-1);
	}

	void  Start() {

		// VehSelectionAds flips between 0 and 1, so an interstitial and a Unity ad take turns on
		// successive visits.
		if(PlayerPrefs.GetInt("VehSelectionAds") == 0)
		{	
			AdsTest.LoadAdmobIntertitial();
			PlayerPrefs.SetInt("VehSelectionAds",1);

		}
		else{


			UnityEngine.Advertisements.Advertisement.Initialize (AdsTest.UnityAdsId,false);
			StartCoroutine (ShowUnityAdWhenReady ());

			PlayerPrefs.SetInt("VehSelectionAds",0);
		}

		isVehicleLocked = false;
		totalEarning			=  PlayerPrefs.GetInt("totalScore");
		// The choice is reset to the first vehicle on every visit, matching _currentID 0.
		PlayerPrefs.SetString("SelectedTruck", "Truck" + 0);
		_currentID =0;
		if(GOLocationSpot == null)
			GOLocationSpot = transform;
		// Every vehicle is moved to the spot and hidden; ShowID(0) then shows only the first.
		// setLocks is not called here, so index 0 starts unlocked.
		foreach(GameObject GO in GOList) {
			GO.transform.position = GOLocationSpot.position;
			GO.active = false;
		}
	    ShowID(0);

	}

	private IEnumerator ShowUnityAdWhenReady() {
		
		// Checks once per frame until an ad is ready, with no time limit.
		while (!UnityEngine.Advertisements.Advertisement.isReady())
			yield return null;
		
		UnityEngine.Advertisements.Advertisement.Show();
	}


public void Play(){
			// isVehicleLocked is set by setLocks after each step.
			if (!isVehicleLocked)
			{
				Application.LoadLevel(Application.loadedLevel+1);
			}
			else
			{
				diaBusLocked.SetActive(true);
				isBusLocked = true;
			}
}
	public void UnlockButton(){
		unlockFunction ();
	}

	/// <summary>
	/// Index 0 is free, 1 and 2 show bus2Price and bus3Price; any other index leaves the labels
	/// unchanged.
	/// </summary>
	public void UiManager(int n)
{
	switch(n){

			case 0:
			handling.text 	= "Normal";
			suspension.text = "Good";
			topSpeed.text 	= "Average";
			price.text		= "Free";
			break;
		case 1:
			handling.text 	= "Normal";
			suspension.text = "Good";
			topSpeed.text 	= "Good";
			price.text	 	= bus2Price.ToString();
			break;
		case 2:
			handling.text 	= "Best";
			suspension.text = "Good";
			topSpeed.text 	= "Best";
			price.text	 	= bus3Price.ToString();
			break;
		default:
			break;
	}
}
	public void Show_Next() {
		ShowNext();
	}
	
	public void Show_Previous() {
		ShowPrevious();
	}
	void Update() {
		
			// While the dialog is open, the labels stop refreshing and the arrow keys are ignored.
			if(!isBusLocked)
			{
				UiManager(_currentID);
				totalCash.text = totalEarning.ToString();
				if (Input.GetKeyDown(KeyCode.RightArrow))
				    ShowNext();
				if (Input.GetKeyDown(KeyCode.LeftArrow))
				    ShowPrevious();
			}
	}
	
	
	private void ShowNext() {
		if(!isBusLocked)
		{
					ShowID(_currentID + 1);
					setLocks();
					// Saved after ShowID, so the wrapped index is stored.
					PlayerPrefs.SetString("SelectedTruck", "Truck" + _currentID);
		}
	}
	
	private void ShowPrevious() {
		if(!isBusLocked)
		{
			ShowID(_currentID - 1);
			setLocks();
			PlayerPrefs.SetString("SelectedTruck", "Truck" + _currentID);
		}
	}
	
	/// <summary>
	/// Wraps with 3 vehicles: 3 becomes 0 and -1 becomes 2, so steps must be of one. The old entry
	/// is hidden before the new one is shown, so ShowID(_currentID) leaves it visible.
	/// </summary>
	private void ShowID(int ID) {
		if(ID == GOList.Length)
			ID = 0;
		else if(ID <= -1)
			ID = GOList.Length - 1;
		GOList[_currentID].active = false;
		_currentID = ID;
		GOList[_currentID].active = true;
		Debug.Log(_currentID);
	}
	
	private void unlockFunction() {

		// The score must exceed the price: with 500 and a price of 500 the purchase fails. Index n
		// owns the key "Vehicle" + (n + 1).
		if(_currentID == 1 && PlayerPrefs.GetInt("Vehicle2") == 0 && PlayerPrefs.GetInt("totalScore") > bus2Price)
		{
			PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") - bus2Price );
			totalEarning			=  PlayerPrefs.GetInt("totalScore");
			PlayerPrefs.SetInt("Vehicle2", 1);
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}
		else if(_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 0 && PlayerPrefs.GetInt("totalScore") > bus3Price)
		{
			PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") - bus3Price );
			totalEarning			=  PlayerPrefs.GetInt("totalScore");
			PlayerPrefs.SetInt("Vehicle3", 1);
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}
		else
		{
			// Any failed unlock, including on index 0 or on an owned vehicle, shows the dialog and
			// blocks browsing until ButtonOK.
			AdsTest.LoadAdmobIntertitial();
			diaBusLocked.SetActive(true);
			isBusLocked	= true;
		}
	}
	/// <summary>
	/// Closing the dialog lets Update and the step methods run again.
	/// </summary>
	public void ButtonOK(){
		diaBusLocked.SetActive(false);
		isBusLocked	= false;
	}
	void setLocks(){
		// Only lockedBuses[0] serves as the overlay. Index 0 or a nonzero saved flag unlocks, and
		// the later checks lock 1 or 2 again when their flag is 0.
		if(_currentID == 0 || PlayerPrefs.GetInt("Vehicle" + (_currentID + 1)) != 0)
		{
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}
		if(_currentID == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
		{
			lockedBuses[0].SetActive(true);
			isVehicleLocked = true;
		}
		if(_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
		{
			lockedBuses[0].SetActive(true);
			isVehicleLocked = true;
		}
	}
	
}
