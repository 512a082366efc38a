// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions bound to control paths such
// as "<Keyboard>/escape". The host sets a control's value; each enabled action bound to it performs
// when it is set to a new value other than 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public readonly struct CallbackContext
        {
            public InputAction action { get; }

            internal CallbackContext(InputAction action)
            {
                this.action = action;
            }

            public TValue ReadValue<TValue>() where TValue : struct => action.ReadValue<TValue>();
        }

        internal readonly string[] bindings;
        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        // Four bindings make a 2D vector of up, down, left and right.
        public InputAction(string name, params string[] bindings)
        {
            this.name = name;
            this.bindings = bindings;
        }

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (typeof(TValue) == typeof(Vector2))
            {
                float[] v = bindings.Select(InputSystem.Value).ToArray();
                return (TValue)(object)new Vector2(v[3] - v[2], v[0] - v[1]).normalized;
            }

            return (TValue)(object)InputSystem.Value(bindings[0]);
        }

        internal void Perform() => performed?.Invoke(new CallbackContext(this));
    }

    public class InputActionMap
    {
        private readonly InputAction[] _actions;

        public InputActionMap(params InputAction[] actions)
        {
            _actions = actions;
            InputSystem.actions.AddRange(actions);
        }

        public InputAction this[string actionName] => _actions.First(a => a.name == actionName);

        public void Enable() => Array.ForEach(_actions, a => a.Enable());

        public void Disable() => Array.ForEach(_actions, a => a.Disable());
    }

    public static class InputSystem
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();
        private static readonly Dictionary<string, float> Controls = new Dictionary<string, float>();

        internal static float Value(string path) => Controls.TryGetValue(path, out float value) ? value : 0;

        /// <summary>For the host and the tests: presses, releases or moves a control.</summary>
        public static void SetControl(string path, float value)
        {
            float before = Value(path);
            Controls[path] = value;
            if (value == 0 || value == before)
            {
                return;
            }

            foreach (InputAction action in actions.Where(a => a.enabled && a.bindings.Contains(path)).ToList())
            {
                Engine.Run(action.Perform);
            }
        }

        internal static void Clear()
        {
            actions.Clear();
            Controls.Clear();
        }
    }
}
