// A plain stand-in for Unity's UI and scene loading: only what src/ and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string name) { Engine.Load(name); }
    }
}

namespace UnityEngine.UI {
    public class Button : Component {
        public class ButtonClickedEvent {
            public List<Action> listeners = new();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { listeners.ForEach(call => call()); }
        }
        public ButtonClickedEvent onClick = new();
        public Image image => GetComponent<Image>();
    }
    public class Image : Component { public Sprite sprite; }
    public class Text : Component { public string text; }
}
