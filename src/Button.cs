/*
 * A toggle tile in a lights-out style puzzle: pressing it flips its own IsPressed state and the
 * states of its immediate neighbours in Generator.Buttons. Every frame the sprite is redrawn from
 * IsPressed. In endless mode each tile finds its own position in the list at Start. In level mode
 * Generator assigns the index instead, and each press uses up one of its Steps.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(UnityEngine.UI.Button))]
[ExecuteInEditMode]
public class Button : MonoBehaviour {
    public UnityEngine.UI.Button ButtonComponent;
    public Sprite OnPressedImg;
    public Sprite OnDisPressedImg;
    public bool isEndless = true;
    public bool IsPressed = true;
    public Generator Generator;
    [SerializeField]
    public int index = 0;
    // Use this for initialization
    void Start() {
        if (isEndless) {
            ButtonComponent = GetComponent<UnityEngine.UI.Button>();
            Generator = GameObject.FindGameObjectWithTag("GameController").GetComponent<Generator>();
            // index starts at -1 so the do-while keeps scanning until this component is found in
            // Generator.Buttons.
            index = -1;
            do {
                for (int i = 0; i < Generator.Buttons.Capacity; i++) {
                    if (Generator.Buttons[i] == GetComponent<Button>()) {
                        index = i;
                        break;
                    }
                }
            } while (index < 0);
        }
        // Both sprites are loaded from Resources in either mode, replacing any inspector values.
        OnPressedImg = Resources.Load("Button Down", typeof(Sprite)) as Sprite;
        OnDisPressedImg = Resources.Load("Button Up", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    void Update() {
        if (IsPressed == true)
            ButtonComponent.image.sprite = OnPressedImg;
        else
            ButtonComponent.image.sprite = OnDisPressedImg;
    }
    /// <summary>
    /// Neighbours are clamped to the list bounds. With three tiles, index 0 flips tiles 0 and 1,
    /// and index 1 flips all three.
    /// </summary>
    public void OnPress() {
        IsPressed = !IsPressed;
        if (index - 1 > -1) {
            Generator.Buttons[index - 1].IsPressed = !Generator.Buttons[index - 1].IsPressed;
        }
        if (index + 1 < Generator.Buttons.Count) {
            Generator.Buttons[index + 1].IsPressed = !Generator.Buttons[index + 1].IsPressed;
        }
        // Steps only counts down when Generator is not in endless mode.
        if (!Generator.isEndless)
            Generator.Steps--;
    }
}
