/*
 * Reads the channel name from the text resource Channel, through a single instance that is created
 * on first use.
 */
using UnityEngine;

public class AndroidBuyManager
{
    private static AndroidBuyManager mInstance;
    public static AndroidBuyManager Instance { get { if (mInstance == null) { mInstance = new AndroidBuyManager(); } return mInstance; } }

    // The channel the build is published for.
    public string GetChannel()
    {
        // Trim drops surrounding whitespace, such as a final newline in the text file.
        return ((TextAsset)Resources.Load("Channel")).text.Trim();
    }
}
