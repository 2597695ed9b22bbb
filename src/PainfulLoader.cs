/*
 * Sets up the level-select screen. Each button is named and labelled with its 1-based level
 * number. Unlocked levels load their scene; locked ones show a two-second notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PainfulLoader : MonoBehaviour {
    public GameObject[] Buttons;
    public GameObject Notice;
    // Use this for initialization
    void Start() {
        for (int i = 0; i < Buttons.Length; i++) {
            // Declared inside the loop so each lambda captures its own copy. For example, i = 0
            // wires level 1.
            int Level = i+1;
            Buttons[i].name = Level.ToString();
            // The lock check runs once at Start. The notice text re-reads 地狱进度 when clicked.
            if (PlayerPrefs.GetInt("地狱进度", 1) < Level) {
                Buttons[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { StartCoroutine(NoticeText("未解锁该关卡，请先通过第" + PlayerPrefs.GetInt("地狱进度", 1) + "关")); });
            } else {
                Buttons[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { SceneManager.LoadScene("Scenes/Painful/"+ Level); });
            }
            Buttons[i].GetComponentInChildren<Text>().text = "第"+ Level  + "关";
        }
    }
    // Update is called once per frame
    void Update() {
    }
    /// <summary>
    /// 2秒后关闭提示信息
    /// </summary>
    public IEnumerator NoticeText(string text) {
        Notice.SetActive(true);
        Notice.GetComponentInChildren<Text>().text = text;
        yield return new WaitForSeconds(2);
        Notice.SetActive(false);
    }
}
