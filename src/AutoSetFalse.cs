using UnityEngine;

public class AutoSetFalse : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object hides itself two seconds after it first becomes active.
		Invoke ("SetFalseItself", 2.0f);
	}

	void SetFalseItself () {
		gameObject.SetActive (false);
	}
	
	
	// Update is called once per frame
	void Update () {
	}
}
