/*
 * Unlocks the level buttons up to the saved unlockedLevels value, capped at totalLevels, and loads
 * the scene of the chosen level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exc_LevelSelection : MonoBehaviour {

    public int totalLevels;

	int unlockedLevels;
	public GameObject loading;

	public Sprite newImage;

    public Button[] levels;

    // Use this for initialization
    void Start () {

		if (PlayerPrefs.GetInt("unlockedLevels") <= totalLevels) {
			unlockedLevels = PlayerPrefs.GetInt ("unlockedLevels");
		} else {
			unlockedLevels = totalLevels;
		}

		Debug.Log (unlockedLevels);

        // Button i unlocks when i <= unlockedLevels. With 2 saved, buttons 0 to 2 get newImage and
        // are enabled, and the rest keep their state from the scene.
        for (int i = 0; i < levels.Length; i++)
        {
               if (i <= unlockedLevels)
                {
                levels[i].GetComponent<Image>().sprite = newImage;
                levels[i].GetComponent<Button>().enabled = true;
            }
        }        
    }


    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// i is used directly as a build index.
    /// </summary>
    public void OpenLevel(int i)
    {
		loading.SetActive (true);
        Application.LoadLevel(i);
    }
	public void ButtonBack()
    {
		loading.SetActive (true);
		Application.LoadLevel (Application.loadedLevel - 1);
    }

}
