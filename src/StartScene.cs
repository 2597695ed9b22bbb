/*
 * Main menu: shows the version, gates endless mode behind level progress, and opens the two mode
 * scenes by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StartScene : MonoBehaviour {
    public Text VersionText;
    public GameObject Notice;
	void Start () 
    {
        // Each time the menu starts, 进度 drops by one while it is above 1.
        if (PlayerPrefs.GetInt("进度", 1) > 1) {
            PlayerPrefs.SetInt("进度", PlayerPrefs.GetInt("进度", 1) - 1);
        }
        VersionText.text = "Ver " + Application.version;
	}

	// Update is called once per frame
	void Update () 
    {
        // Holding D clears every saved PlayerPrefs value.
        if (Input.GetKey(KeyCode.D)) {
            PlayerPrefs.DeleteAll();
        }
	}
    public void OnStartEndless()
    {
        // 地狱进度 reaches 9 only after level 8 is passed as the frontier level, which unlocks endless
        // mode.
        if (PlayerPrefs.GetInt("地狱进度", 1) < 9) {
            StartCoroutine(NoticeText("未解锁该关卡，请先通过闯关模式第8关"));
        }
        else
        {
            Application.LoadLevel(1);
        }
    }
    public void OnStartPainful()
    {
        Application.LoadLevel(2);
    }
    /// <summary>
    /// 2秒后关闭提示信息
    /// </summary>
    public IEnumerator NoticeText(string text)
    {
        Notice.SetActive(true);
        Notice.GetComponentInChildren<Text>().text = text;
        yield return new WaitForSeconds(2);
        Notice.SetActive(false);
    }
}
