/*
 * At Start, downloads a package over HTTP and writes the bytes to the application data folder as
 * Resources.upk. It then passes that file to UPKFolder.UnPackFolderAsync with the data folder as
 * the target and ShowProgress as the callback.
 */
using YZL.Compress.Info;
using YZL.Compress.UPK;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GetResources : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        StartCoroutine(loadasset("http://downloads.example/Resources.upk"));
    }

    // Update is called once per frame
    void Update() { }

    IEnumerator loadasset(string url)
    {
        WWW w = new WWW(url);
        print("下载中");
        yield return w;
        // Nothing is written or unpacked unless the request finished without an error.
        if (w.isDone && string.IsNullOrEmpty(w.error))
        {
            byte[] info = w.bytes;

            CreateModelFile(Application.dataPath, "Resources.upk", info, info.Length);
            UPKFolder.UnPackFolderAsync(Application.dataPath + "/Resources.upk", Application.dataPath + "/", ShowProgress);
        }
    }

    /// <summary>
    /// Creates the file if it is missing, or truncates it otherwise, so old contents never survive.
    /// It then writes the first length bytes.
    /// </summary>
    void CreateModelFile(string path, string name, byte[] info, int length)
    {
        Stream sw;
        FileInfo fileInfo = new FileInfo(path + "/" + name);
        if (!fileInfo.Exists)
        {
            sw = fileInfo.Create();
        }
        else
        {
            sw = fileInfo.Open(FileMode.Truncate);
        }

        sw.Write(info, 0, length);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Prints the fraction now/all. For example, 50 of 200 prints 0.25.
    /// </summary>
    private void ShowProgress(long all, long now)
    {
        print("当前进度为: " + (double)now / all);
    }
}
