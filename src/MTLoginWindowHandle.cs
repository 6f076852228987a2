/*
 * Starts the game when the scene loads. On platforms other than iPhone and Android it turns off
 * the Game Center, release and AdMob flags, and then StartGame initialises music and calls Login.
 * Login starts the game the first time and does a light restart on later calls. After each login a
 * coroutine watches for a Game Center user change and triggers a light re-initialisation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MTProtocol;

public class MTLoginWindowHandle : MonoBehaviour {
    private bool mStartInit = false;
    private bool mInitOver = false;
    private bool mLoginOver = false;
    private CTimer mCurTimer;
    private MTUIController mUiController;

    // Use this for initialization
    void Start () {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            CDebug.Log("It's real device mode");
        }else
        {
            CDebug.Log("It's editor mode");
            Constants.WITH_GAME_CENTER = false;
			Constants.IS_RELEASE = false;
            Constants.WITH_ADMOB = false;
        }

        if (!mStartInit)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            mCurTimer = GetComponent<CTimer>();
            mStartInit = true;
        }

        StartCoroutine("StartGame");
    }

    IEnumerator StartGame()
    {
        if (!mInitOver)
        {
            if (mUiController == null)
            {
                mUiController = gameObject.GetComponent<MTUIController>();
            }

            mUiController.InitMusic();
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CGameCenter.LogIn();
            // CheckGameCenterDone calls Login at once, without waiting for the Game Center login
            // to finish.
            StartCoroutine(CheckGameCenterDone());
        }else
        {
            Login();
        }

        yield break;
    }

    IEnumerator CheckGameCenterDone()
    {
        Login();
        yield return null;
    }

    IEnumerator CheckIsUserChange()
    {
        while(true)
        {
            if (CGameCenter.IsUserChanged() && mLoginOver)
            {
                print("[--------]:set last user.");
                CGameCenter.SetLastUser();
                mUiController.LightReInit();
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void Login()
    {
        // Cleared before the watcher restarts: StartCoroutine runs CheckIsUserChange up to its
        // first yield immediately, so that first check sees false and does not fire.
        mLoginOver = false;

        // Stopping by name works because the watcher is always started by name, so at most one
        // watcher runs.
        StopCoroutine("CheckIsUserChange");
        StartCoroutine("CheckIsUserChange");

        if (!mInitOver)
        {
            mUiController.GameStart();
        }
        else
        {
            mUiController.LightReStart();
            mUiController.InitMusic();
        }

        mInitOver = true;
        mLoginOver = true;
    }

	void Update () {

    }
}
