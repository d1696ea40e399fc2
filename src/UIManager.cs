/*
 * Runs the HUD and menus. StartGame swaps the main menu for the HUD and locks the cursor. Escape
 * toggles pause by setting time scale and audio volume to zero and back. Other scripts push score,
 * timer, messages, mission feedback and the passenger seats through the public setters. The static
 * inMenu flag starts true until a game begins, and the camera reads it through InMenu to freeze
 * look input. Messages clear themselves through a single named coroutine, which each SetMessage
 * call restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour 
{
    public UIGrid passengerGrid;
    public Material noPassengerMaterial;

    public UILabel scoreLabel;
    public UILabel timer;

    public UILabel majorMsg;
    public UILabel minorMsg;

    public UILabel MissionFeedback;

    public UIButton restartBtn;

    public UILabel mouseSensitivityLabel;

    public GameObject hudScreen;
    public GameObject mainMenuScreen;

    public AudioSource audio;

    public Chopper chopper;

    float messageTimer;

    #region Pause Code

    /// <summary>
    /// Being static, the flag keeps its value across Application.LoadLevel; OnClickedMainMenu sets
    /// it to true before reloading.
    /// </summary>
    private static bool inMenu = true;

    public static bool Paused()
    {
        // Paused reads the time scale rather than a flag, so anything else that sets timeScale to
        // 0 also counts as paused here.
        return Time.timeScale == 0.0f;
    }

    public static bool InMenu()
    {
        return inMenu;
    }

    #endregion

	void Start () 
    {
	}

    void StartGame()
    {
        hudScreen.SetActive(true);
        mainMenuScreen.SetActive(false);

        SetScore(0);
        timer.gameObject.SetActive(false);
        UpdatePassengerGrid(chopper);


        LockCursor(true);
        inMenu = false;
    }

	void Update () 
    {
        if (!Chopper.gameOver && !mainMenuScreen.activeSelf && Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored on the main menu and after game over, so the game cannot be
            // unpaused or paused then.
            if (Paused())
                SetPaused(false);
            else
                SetPaused(true);
        }

        mouseSensitivityLabel.text = "" + Chopper.g_mouseSensitivity;
	}

    public void UpdatePassengerGrid(Chopper chop)
    {
        List<Citizen> loadedCitizens = chop.loadedCitizens;
        int numCitizens = loadedCitizens.Count;

        // for each of the children in the grid:
        int childCount = passengerGrid.transform.childCount;
        // Seats beyond the loaded count get the empty material. Citizens beyond the child count
        // are not shown, and a null citizen or one without a mesh leaves its seat's material
        // unchanged.
        for (int i = 0; i < childCount; ++i)
        {
            MeshRenderer mr = passengerGrid.GetChild(i).gameObject.GetComponent<MeshRenderer>();

            // if there is not a citizen for this game object, then show the empty-seat material.
            if (i >= numCitizens) 
            {
                mr.sharedMaterial = noPassengerMaterial;
            }
            // if there is, then set the mesh renderer material to the citizen's material.
            else
            {
                Citizen c = loadedCitizens[i];

                if (c && c.mesh)
                    mr.sharedMaterial = c.mesh.sharedMaterial;
            }
        }
    }

    public void SetMissionFeedback(string s)
    {
        MissionFeedback.text = s;
    }

    public void SetScore(int score)
    {
        scoreLabel.text = "$" + score.ToString("n0");
        // Sends OnClick to the label; SendMessage requires a receiver there.
        scoreLabel.gameObject.SendMessage("OnClick");
    }

    public void SetTimer(float secondsLeft)
    {
        // If we don't hit the condition to remove the time, then display the time.
        if (secondsLeft > -200)
        {
            // Example: 125.7 seconds gives min 2 and seconds 5, shown as "2:5", because n0 does
            // not zero-pad.
            int min = (int)(secondsLeft / 60.0f);
            int seconds = (int)(secondsLeft - (min * 60));
            string timeStr = string.Format("{0:n0}:{1:n0}", min, seconds);

            timer.gameObject.SetActive(true);
            timer.text = timeStr;

            if (secondsLeft < 10)
            {
                timer.color = Color.red;
            }
            else
            {
                timer.color = Color.white;
            }
        }
        // Otherwise, simply remove the time.
        else
        {
            // Only the text is cleared; the timer object stays active.
            timer.text = string.Empty;
        }
    }

    public void GameOver(int score)
    {
        SetMessage("Mission Failed!", string.Empty, 3);
        SetMissionFeedback("Please find a new mission");

        LockCursor(false);
    }

    public void SetMessage(string majorMsgTxt, string minorMsgTxt, float forTime)
    {
        // Stopping first cancels the pending clear before messageTimer is overwritten. A forTime
        // of 0 or less leaves the text up until the next call.
        StopCoroutine("KillMessages");

        if (forTime > 0)
        {
            messageTimer = forTime;
            StartCoroutine("KillMessages");
        }


        majorMsg.text = majorMsgTxt;
		majorMsg.gameObject.SetActive(true);

        minorMsg.text = minorMsgTxt;
		minorMsg.gameObject.SetActive(true);
    }

    IEnumerator KillMessages()
    {
        yield return new WaitForSeconds(messageTimer);

        majorMsg.text = string.Empty;
		majorMsg.gameObject.SetActive( false );

        minorMsg.text = string.Empty;
		minorMsg.gameObject.SetActive( false );
    }

    #region Event Handlers

    public void OnClickedRestart()
    {
        // Reloads the scene named "main", which must be in the build.
        Application.LoadLevel("main");
    }

    public void OnClickedMainMenu()
    {
        // Unpausing first restores timeScale 1 and full audio volume, which would otherwise carry
        // into the reloaded scene.
        SetPaused(false);
        inMenu = true;
        LockCursor(false);
        OnClickedRestart();
    }

    public void OnClickStartGame()
    {
        StartGame();
    }

    public void OnClickFullscreen()
    {
        // Going fullscreen reuses the current desktop resolution.
        if (!Screen.fullScreen)
        {
            Resolution res = Screen.currentResolution;
            Screen.SetResolution(res.width, res.height, true);
        }
        else
        {
            Screen.fullScreen = false;
        }
    }

    #endregion

    private void SetPaused(bool paused)
    {
        if (paused)
        {
            // inMenu also freezes camera look while paused.
            LockCursor(false);
            // WaitForSeconds runs on scaled time, so pending message clears are frozen while
            // paused.
            Time.timeScale = 0.0f;
            AudioListener.volume = 0.0f;
            inMenu = true;
        }
        else
        {
            Time.timeScale = 1.0f;
            LockCursor(true);
            AudioListener.volume = 1.0f;
            inMenu = false;
        }
    }

    public static void LockCursor(bool locked)
    {
        if (locked)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
}
