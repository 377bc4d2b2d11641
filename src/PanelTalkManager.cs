using UnityEngine;
using System;

public class PanelTalkManager : MonoBehaviour
{
    public UILabel mLabel;

    string mTalkName;
    string[] mLines;
    int mLineIndex;

    // Shows the first line of the text resource Talk/talkName.
    public void Init(string talkName)
    {
        mTalkName = talkName;
        mLines = ((TextAsset)Resources.Load("Talk/" + talkName)).text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        mLineIndex = 0;
        mLabel.text = mLines[0];
        gameObject.SetActive(true);
    }

    // Each tap shows the next line; after the last, the talk is passed.
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mLineIndex++;
            if (mLineIndex < mLines.Length)
            {
                mLabel.text = mLines[mLineIndex];
            }
            else
            {
                Saver.Instance.AddNewTutorial(mTalkName);
                gameObject.SetActive(false);
            }
        }
    }
}
