/*
 * Downloads the enemy, enemy bullet and attack mask tables over HTTP when the scene starts. Each
 * download that succeeds is parsed and passed to the matching TableManager loader, so those tables
 * are built from the network copy instead of the local resource.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugNetTableManager : MonoBehaviour
{
    public const string mNetUrl = "http://tables.example/DefensePirate/";
    // Use this for initialization
    void Awake() { DontDestroyOnLoad(gameObject); }
    void Start()
    {
        // The loaders only build a table while its dictionary is still null, so a download that
        // finishes after the game has already read that table is ignored.
        StartCoroutine(StartDownload("Enemy.txt", TableManager.CheckEnemyDic));
        StartCoroutine(StartDownload("EnemyBullet.txt", TableManager.CheckEnemyBulletDic));
        StartCoroutine(StartDownload("AttackMask.txt", TableManager.CheckMaskDic));
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator StartDownload(string tableName, Action<OOFormArray> act)
    {
        WWW www = new WWW(mNetUrl + tableName);
        yield return www;

        if (www.error == null)
        {
            // The downloaded bytes are decoded as UTF-16 little-endian, so the remote text files
            // must be stored in that encoding.
            UnicodeEncoding encoder = new UnicodeEncoding();
            OOFormArray array = OOFormArray.GetForm(encoder.GetString(www.bytes, 0, www.bytes.Length));
            act(array);
        }
        else
        {
            // If a download fails, the table stays null, and the next TableManager getter loads it
            // from Resources.
            Debug.Log("DownloadError:" + tableName);
        }
    }
}
