// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, TMPro) and
// scene loading (UnityEngine.SceneManagement): state only, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events call their listeners in the order they were added; UI widgets hold plain state.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) => _listeners.Add(call);

        public void Invoke() => _listeners.ForEach(call => call());
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => _listeners.Add(call);

        public void Invoke(T value) => _listeners.ForEach(call => call(value));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }

    public class Slider : Behaviour
    {
        private float _value;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => _value;
            // Fires onValueChanged on every assignment with no clamping; Unity's Slider clamps to
            // its range and skips an unchanged value.
            set
            {
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the start of the next frame.
        public static void LoadSceneAsync(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
