using UnityEngine;

public class Animation_Coins : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Deactivates this coin's object; callable from elsewhere, such as an animation event.
	/// </summary>
	public void DeActiveCoin () {
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
