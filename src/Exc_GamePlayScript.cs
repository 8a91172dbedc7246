/*
 * Runs a timed level. ButtonStart starts the clock, and Update then counts the time limit down and
 * fails the level when it runs out. The pause, success and fail dialogs each switch off exc,
 * dumper and every hideAll object. Each dialog checks the static flags first, so pausing before
 * the start or after the end does nothing, and only one of success or failure can be shown. The
 * buttons then resume play or load another scene by build index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exc_GamePlayScript : MonoBehaviour
{

    public GameObject exc;
    public GameObject dumper;
    public GameObject dia_paused;
    public GameObject dia_failed;
    public GameObject dia_success;
    public GameObject btn_paused;
    public GameObject btn_ok;
    public GameObject loading;
    public GameObject objective;

    /// <summary>
    /// These are static, so other scripts can read them and they keep their values across scene
    /// loads; Start resets all three each time this level scene loads.
    /// </summary>
    public static bool isGameStarted = false;
    public static bool isGameOvered = false;
    public static bool isGamePaused = false;
    public Text timeText;
    public GameObject[] hideAll;

    public float gameTime;

    /// <summary>
    /// Remaining seconds, copied from gameTime in Start and reduced by the frame time in Update
    /// while the game runs.
    /// </summary>
    float timeDec;
    int timeInt;

    // Use this for initialization
    void Start()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        timeDec = gameTime;
        isGamePaused = false;
        isGameStarted = false;
        isGameOvered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isGameStarted)
        {
            if (isGamePaused == false && isGameOvered == false)
            {
                // Failure fires at 0.1 seconds rather than 0. Dialog_Failed sets isGameOvered, so
                // this branch runs only once.
                if (timeDec <= 0.1f)
                {
                    Dialog_Failed();
                }
                else
                {
                    timeDec -= Time.deltaTime;
                    // Shows whole seconds rounded down, so 12.7 seconds left displays as 12.
                    timeText.text = Mathf.FloorToInt(timeDec).ToString();
                }
            }
        }
    }

    // to Dialog_Paused
    public void Dialog_Paused()
    {
        // Pausing is ignored before ButtonStart has run and after the level has ended.
        if (isGameStarted)
        {
            if (isGamePaused == false && isGameOvered == false)
            {
                exc.SetActive(false);
                dumper.SetActive(false);
                isGamePaused = true;

                dia_paused.SetActive(true);

                foreach (GameObject i in hideAll)
                {
                    i.SetActive(false);
                }
            }
        }

    }

    // to Dialog_Successed
    public void Dialog_Successed()
    {
        if (isGameStarted)
        {

            if (isGamePaused == false && isGameOvered == false)
            {
                isGameOvered = true;



                // check unlocked level
                if (PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel - 1)
                {
                    // The saved value only ever grows. With this scene at build index 5 and 3
                    // stored, it becomes 4; replaying an earlier level leaves it unchanged.
                    PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel - 1);
                }

                dia_success.SetActive(true);
                exc.SetActive(false);
                dumper.SetActive(false);

                isGameOvered = true;

                foreach (GameObject i in hideAll)
                {
                    i.SetActive(false);
                }
            }
        }
    }

    // to Dialog_Failed
    public void Dialog_Failed()
    {
        if (isGameStarted)
        {
            if (isGamePaused == false && isGameOvered == false)
            {
                isGameOvered = true;
                dia_failed.SetActive(true);
                exc.SetActive(false);
                dumper.SetActive(false);

                isGameOvered = true;
                foreach (GameObject i in hideAll)
                {
                    i.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Undoes Dialog_Paused without checking any flags. It restores exc, dumper and every hideAll
    /// object and clears the pause flag, so Update resumes the countdown.
    /// </summary>
    public void Btn_Resume()
    {

        dia_paused.SetActive(false);
        exc.SetActive(true);
        dumper.SetActive(true);
        isGamePaused = false;
        foreach (GameObject i in hideAll)
        {
            i.SetActive(true);
        }
    }


    public void Btn_Restart()
    {
        // Reloading the current scene runs Start again, which resets the timer and the static
        // flags.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Btn_Main()
    {
        Application.LoadLevel(0);
    }

    public void Btn_Levels()
    {
        Application.LoadLevel(1);
    }

    public void Btn_Next()
    {
        // Expects the next level at the following build index.
        Application.LoadLevel(Application.loadedLevel + 1);
    }


    public void Btn_Paused()
    {
        Dialog_Paused();
    }

    /// <summary>
    /// Hides the objective and starts the clock. Until this runs, Update and every dialog do
    /// nothing.
    /// </summary>
    public void ButtonStart()
    {
        btn_ok.SetActive(false);
        objective.SetActive(false);
        isGameStarted = true;
        foreach (GameObject i in hideAll)
        {
            i.SetActive(true);
        }
    }


}
