/*
 * Runs one puzzle round. It builds or binds the Buttons list, and each frame counts the pressed
 * tiles to update the progress text and to show the pass or fail panel. Pass, Reset, Failed and
 * Back load the next scene. Level mode uses prebuilt ButtonObjects and a step budget. Endless mode
 * spawns a random number of tiles. Progress persists in PlayerPrefs: endless difficulty under key
 * 进度, and the highest unlocked level under 地狱进度.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
public class Generator : MonoBehaviour {
    public GameObject ButtonPre;
    public GameObject Parent;
    public GameObject PassLevel;
    public GameObject FailLevel;
    public GameObject[] ButtonObjects;
    public Text Title;
    public Text Progress;
    public Text StepText;
    public int Level;
    public int ProgressIndex = 0;
    public int AllButtonCount;
    public int Steps = 0;
    public List<Button> Buttons;
    public bool isEndless;
    // Use this for initialization
    void Start() {
        if (!isEndless) {
            // Assigns by index, so Buttons must already hold AllButtonCount slots. Setting index
            // here matters because Button.Start only searches when its own isEndless is set.
            for (int i = 0; i < AllButtonCount; i++) {
                Buttons[i] = ButtonObjects[i].GetComponent<Button>();
                Buttons[i].index = i;
            }
        }
        if (isEndless) {
            // Random.Range with ints excludes the upper bound, so a 进度 value of 6 gives 3 to 5
            // tiles.
            if (PlayerPrefs.GetInt("进度", 1) > 3)
                AllButtonCount = UnityEngine.Random.Range(3, PlayerPrefs.GetInt("进度", 1));
            else
                AllButtonCount = 3;
            for (int i = 0; i < AllButtonCount; i++) {
                // Range(0,100) yields 0–99, and 31 of those values pass. The flag is set on the
                // prefab before Instantiate, so each clone starts with it.
                if (UnityEngine.Random.Range(0, 100) <= 30)
                    ButtonPre.GetComponent<Button>().IsPressed = true;
                else
                    ButtonPre.GetComponent<Button>().IsPressed = false;
                Buttons.Add(Instantiate(ButtonPre, Parent.transform).GetComponent<Button>());
            }
        }
        ProgressIndex = PlayerPrefs.GetInt("地狱进度", 1);
        // Resizes the container as rows of four at 200 units each. For 22 tiles: 22 + (4 - 2) =
        // 24, which gives 6 rows and a height of 1200. For 24 tiles: 24 + 4 = 28, which gives 7
        // rows.
        if (AllButtonCount > 20)
            Parent.GetComponent<RectTransform>().sizeDelta = new Vector2(Parent.GetComponent<RectTransform>().sizeDelta.x, (AllButtonCount + (4 - AllButtonCount % 4)) / 4 * 200);
    }

    // Update is called once per frame
    void Update() {
        if (isEndless)
            Title.text = PlayerPrefs.GetInt("进度", 1) + "";
        else
            Title.text = "闯关模式第" + Level + "关";
        int Pressed = 0;
        for (int i = 0; i < AllButtonCount; i++) {
            if (Buttons[i].IsPressed == true)
                Pressed++;
        }
        Progress.text = Pressed + "/" + AllButtonCount;
        if (Pressed == AllButtonCount)
            PassLevel.SetActive(true);
        else
            PassLevel.SetActive(false);

        if (!isEndless) {
            StepText.text = Steps + "步";
        }
        // Button only decrements Steps in level mode, so in endless mode Steps keeps its inspector
        // value.
        if (Steps == 0 && Pressed != AllButtonCount)
            FailLevel.SetActive(true);
        else
            FailLevel.SetActive(false);
    }
    /// <summary>
    /// Level mode raises 地狱进度 only when the level just beaten is the current frontier, so replaying
    /// earlier levels never unlocks more.
    /// </summary>
    public void Pass() {
        if (isEndless) {
            PlayerPrefs.SetInt("进度", PlayerPrefs.GetInt("进度", 1) + 1);
            Application.LoadLevel(1);
        } else {
            if (PlayerPrefs.GetInt("地狱进度", 1) == Level)
                PlayerPrefs.SetInt("地狱进度", PlayerPrefs.GetInt("地狱进度", 1) + 1);
            SceneManager.LoadScene("Scenes/Painful/" + (Level + 1));
        }
    }
    /// <summary>
    /// Lowers 进度 by one but never below 1, then reloads the endless scene.
    /// </summary>
    public void Reset() {
        if ((PlayerPrefs.GetInt("进度", 1) - 1) > 0)
            PlayerPrefs.SetInt("进度", PlayerPrefs.GetInt("进度", 1) - 1);
        Application.LoadLevel(1);
    }
    public void Failed() {
        SceneManager.LoadScene("Scenes/Painful/" + Level);
    }
    public void Back() {
        Application.LoadLevel(0);
    }
}
