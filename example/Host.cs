// The host: does the Unity player's part for the game's scripts (the prefabs and scenes made in the editor, the
// frame loop and the input) and nothing of the game's. Each line of standard input is one frame of 1/30 s; its
// words press a key or mouse button that frame (C, Mouse0, Mouse1) or release it (-Mouse0).
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class Host
{
    public const float FrameSeconds = 1 / 30f;

    public static void Register()
    {
        Engine.RegisterPrefab("GlobalModule", () =>
        {
            GameObject go = new GameObject("GlobalModule");
            GameObject mask = new GameObject("Texture_Mask");
            mask.transform.parent = go.transform;
            mask.SetActive(false);
            go.AddComponent<GlobalModule>().Texture_Mask = mask.AddComponent<UITexture>();
            return go;
        });
        Engine.RegisterPrefab("Panel_Tutorials", () => new GameObject("Panel_Tutorials").AddComponent<PanelTutorialsManager>().gameObject);
        Engine.RegisterPrefab("Panel_Talk", () =>
        {
            GameObject go = new GameObject("Panel_Talk");
            go.AddComponent<PanelTalkManager>().mLabel = go.AddComponent<UILabel>();
            return go;
        });
        Engine.RegisterScene("Game Start", () =>
        {
            new GameObject("GameStartManager").AddComponent<GameStartManager>();
            new GameObject("DebugNetTableManager").AddComponent<DebugNetTableManager>();
        });
        Engine.RegisterScene("Start Story", () =>
        {
            SpriteAnimationControl animation = new GameObject("story_manhua").AddComponent<SpriteAnimationControl>();
            animation.mClipLength = 1;
            new GameObject("StartStoryManager").AddComponent<StartStoryManager>().mAnimationCtr = animation;
        });
    }

    public static void Frame(string line)
    {
        List<KeyCode> down = new List<KeyCode>(), up = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (word.StartsWith("-")) { up.Add(Enum.Parse<KeyCode>(word.Substring(1))); }
            else { down.Add(Enum.Parse<KeyCode>(word)); }
        }
        Engine.Step(FrameSeconds, down, up);
        Thread.Sleep((int)(FrameSeconds * 1000));
    }

    static void Main()
    {
        Register();
        Application.LoadLevel("Game Start");
        string scene = null, line;
        while ((line = Console.ReadLine()) != null)
        {
            Frame(line);
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("Scene: " + scene);
            }
        }
        // Unity writes PlayerPrefs when the player quits.
        PlayerPrefs.Save();
    }
}
