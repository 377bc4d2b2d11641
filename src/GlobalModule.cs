/*
 * Persistent singleton, created from the "GlobalModule" resource on first access. It posts
 * analytics events and logins as JSON form fields through coroutines and measures frames per
 * second. After each scene load it picks which tutorial or talk panel to show. The tutorial and
 * talk panels are created once as children of this object and reused, so they survive scene
 * changes together with it. Scene-load handling hides any fade mask, waits briefly, then asks
 * GetNextTutorial for the Map or Store scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalModule : MonoBehaviour
{
    private const bool IsEnableTutorial = true;
    /// <summary>
    /// Real-time seconds between frames-per-second samples.
    /// </summary>
    public float f_UpdateInterval = 0.5f;
    private float f_LastInterval;
    private int i_Frames;
    private float f_Fps;
    private bool mIsOpenFps;

    PanelTutorialsManager mTutorialsManager;
    public UITexture Texture_Mask;

    PanelTalkManager mTalkManager;

    public static GlobalModule mInstance = null;
    public static GlobalModule Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The prefab must carry a GlobalModule component, because the instance is taken
                // from the created object.
                GameObject temObj = ResourcesLoader.CreateObject("GlobalModule");
                mInstance = temObj.GetComponent<GlobalModule>();
            }
            return mInstance;
        }
    }


    public void UMengEvent(EGameEvent evnt, string label)
    {
        StartCoroutine(StartUMengEvent(evnt, label));
    }

    /// <summary>
    /// Builds {userid, event, label}, JSON-encodes it into the "jsonvalue" form field and posts it.
    /// The response is awaited but never inspected, so failed posts go unnoticed.
    /// </summary>
    IEnumerator StartUMengEvent(EGameEvent evnt, string label)
    {
        Hashtable ht = new Hashtable();
        ht["userid"] = GameEventManager.GetGUID();
        ht["event"] = evnt.ToString();
        ht["label"] = label;

        string url = "http://analytics.example/defensepirate/event.php";

        WWWForm form = new WWWForm();
        form.AddField("jsonvalue", MiniJSON.jsonEncode(ht));

        WWW www = new WWW(url, form);

        yield return www;
    }

    public void UMengEvent(EGameEvent evnt, string label, string args)
    {
        StartCoroutine(StartUMengEvent(evnt, label, args));
    }

    IEnumerator StartUMengEvent(EGameEvent evnt, string label, string args)
    {
        Hashtable ht = new Hashtable();
        ht["userid"] = GameEventManager.GetGUID();
        ht["event"] = evnt.ToString();
        ht["label"] = label;
        ht["args"] = args;
        // Rich-text color tags make this event stand out in the Unity console.
        Debug.Log("<color=green>UMengEvent2 : " + evnt.ToString() + " - " + label + " - " + args + "</color>");
        string url = "http://analytics.example/defensepirate/event.php";

        WWWForm form = new WWWForm();
        form.AddField("jsonvalue", MiniJSON.jsonEncode(ht));

        WWW www = new WWW(url, form);

        yield return www;
    }

    public void SendLogin(string usrID)
    {
        StartCoroutine(StartSendLogin(usrID));
    }

    IEnumerator StartSendLogin(string usrID)
    {
        Hashtable ht = new Hashtable();
        // The login payload carries the stored device ID and the channel.
        ht["userid"] = GameEventManager.GetGUID();
        ht["channel"] = GameEventManager.GetChannel();

        string url = "http://analytics.example/defensepirate/login.php";

        WWWForm form = new WWWForm();
        form.AddField("jsonvalue", MiniJSON.jsonEncode(ht));

        WWW www = new WWW(url, form);

        yield return www;
    }

    void Active() { }

    // Use this for initialization
    void Start()
    {
        // Keeps the singleton and its child panels alive across scene loads.
        DontDestroyOnLoad(gameObject);
        FStart();
    }

    // Update is called once per frame
    void Update()
    {
        // Debug builds only: pressing C wipes every PlayerPrefs key, including the device ID and
        // the first-time analytics flags.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.C))
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            Debug.Log("Clear PlayerPrefabs ...");
        }
        FUpdate();
    }

    void FStart()
    {
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
    }

    /// <summary>
    /// Counts frames and recomputes fps once more than f_UpdateInterval real seconds have passed.
    /// For example, 30 frames over 0.52 s gives about 57.7. Real time is used, so changes to
    /// Time.timeScale do not skew the figure.
    /// </summary>
    void FUpdate()
    {
        i_Frames++;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }

    void ShowTalk()
    {

    }

    void OnLevelWasLoaded(int level)
    {
        // Clears a mask left active by FadeMask before the new scene shows.
        if (Texture_Mask.gameObject.activeSelf)
        {
            HideMask();
        }
        StartCoroutine(StartCheckLevelLoad());

        if (Application.loadedLevelName == "Store Scene")
        {
            GameEventManager.EventLevel(ELevelEvent.EnterStore, Saver.Instance.UnlockedStageAmount);
        }
    }

    /// <summary>
    /// Any scene other than Map or Store gets an empty name, which means nothing is shown.
    /// </summary>
    public string GetNextTutorial(string sceneName)
    {
        string mTutorial = string.Empty;
        switch (sceneName)
        {
            case "Map Scene":
                mTutorial = CheckNextMapTutorial();
                break;
            case "Store Scene":
                mTutorial = CheckNextStoreTutorial();
                break;
        }
        return mTutorial;
    }

    IEnumerator StartCheckLevelLoad()
    {
        // WaitForSeconds counts scaled time, so the delay stretches or shrinks with
        // Time.timeScale.
        yield return new WaitForSeconds(0.15f);

        string tutorial_name = GetNextTutorial(Application.loadedLevelName);
        if (tutorial_name == string.Empty)
        {
        }
        else
        {
            // Routes by name prefix. Names starting with neither "Tutorial" nor "Talk" are
            // ignored.
            if (tutorial_name.StartsWith("Tutorial"))
            {
                ShowTutorials(tutorial_name);
            }
            else if (tutorial_name.StartsWith("Talk"))
            {
                ShowTalk(tutorial_name);
            }
        }
    }

    string CheckNextMapTutorial()
    {
        // While Tutorial_106 has not been passed, it replaces any pending unlock talk, so map
        // talks only appear after it.
        string tutorial_name = CheckMapTalk();

        if (!Saver.Instance.HasPassedTutorial("Tutorial_106"))
        {
            tutorial_name = "Tutorial_106";
        }

        return tutorial_name;
    }

    string CheckNextStoreTutorial()
    {
        string tutorial_name = string.Empty;

        // Tutorial_6 is only considered once Tutorial_5 has been passed. Tutorial_5 needs more
        // than one unlocked stage, weapon 102 at level 1 and GetSelectedItemPos(102) at or below
        // 0. Tutorial_6 needs item 201 to be unlocked.
        if (!Saver.Instance.HasPassedTutorial("Tutorial_5"))
        {
            if (Saver.Instance.UnlockedStageAmount > 1 &&
                Saver.Instance.GetWeaponSave(102).Level == 1 &&
                Saver.Instance.GetSelectedItemPos(102) <= 0)
            {
                tutorial_name = "Tutorial_5";
            }
        }
        else if (!Saver.Instance.HasPassedTutorial("Tutorial_6"))
        {
            if (Saver.Instance.GetItemSave(201).IsUnlocked)
            {
                tutorial_name = "Tutorial_6";
            }
        }

        return tutorial_name;
    }

    void CheckTutorials()
    {
    }

    public void FadeMask()
    {
        // Starts fully transparent and tweens to opaque over 2 seconds.
        Texture_Mask.alpha = 0;
        Texture_Mask.gameObject.SetActive(true);
        TweenAlpha.Begin(Texture_Mask.gameObject, 2, 1);
    }

    public void HideMask()
    {
        Texture_Mask.gameObject.SetActive(false);
    }

    public void ShowTutorials(string tutorial)
    {
        // Tutorials already passed are never shown again. The panel is created once at z -10000
        // under this object and reused.
        if (Saver.Instance.HasPassedTutorial(tutorial))
            return;

        if (mTutorialsManager == null)
        {
            GameObject temObj = ResourcesLoader.CreateObject("Panel_Tutorials");
            temObj.transform.parent = transform;
            temObj.transform.localScale = Vector3.one;
            temObj.transform.localPosition = new Vector3(0, 0, -10000);
            mTutorialsManager = temObj.GetComponent<PanelTutorialsManager>();
        }
        mTutorialsManager.ShowTutorial(tutorial);
    }

    public void CheckLevelOneLoseTutorial()
    {
        // Applies to stage 1 only. Tutorial_3 follows a loss there and Tutorial_4 (below) follows
        // a win.
        if (GlobalVar.CurStageNum == 1)
        {
            ShowTutorials("Tutorial_3");
        }
    }

    public void CheckLevelOneWinTutorial()
    {
        if (GlobalVar.CurStageNum == 1)
        {
            ShowTutorials("Tutorial_4");
        }
    }

    string CheckMapTalk()
    {
        // The talk ID comes from the unlocked stage count, for example 3 gives "Talk_Unlock_3". It
        // is offered only if the asset "Talk/Talk_Unlock_3" exists in Resources and has not been
        // passed.
        string talkID = "Talk_Unlock_" + Saver.Instance.UnlockedStageAmount.ToString();
        if (Resources.Load("Talk/" + talkID) != null && !Saver.Instance.HasPassedTutorial(talkID))
        {
            return talkID;
        }
        return string.Empty;
    }

    public void ShowTalk(string talkName)
    {
        // ForceShowTalk skips this passed check, so callers can replay a talk.
        if (Saver.Instance.HasPassedTutorial(talkName))
            return;
        ForceShowTalk(talkName);
    }

    public void ForceShowTalk(string talkName)
    {
        if (mTalkManager == null)
        {
            GameObject temObj = ResourcesLoader.CreateObject("Panel_Talk");
            temObj.transform.parent = transform;
            temObj.transform.localScale = Vector3.one;
            temObj.transform.localPosition = new Vector3(0, 0, -10000);
            mTalkManager = temObj.GetComponent<PanelTalkManager>();
        }

        mTalkManager.Init(talkName);
    }

    void CheckGameTalk()
    {

    }
}
