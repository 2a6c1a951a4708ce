// Stand-in for Unity's Input System package: PlayerInput sending On<Action> messages (the Send Messages behaviour),
// InputValue, and InputAction with its performed callback.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        private readonly object _value;
        public InputValue(object value) { _value = value; }

        public TValue Get<TValue>() where TValue : struct
        {
            if (typeof(TValue) == typeof(Vector2)) return (TValue)(object)(_value is Vector2 v ? v : new Vector2(Convert.ToSingle(_value), 0f));
            if (typeof(TValue) == typeof(float)) return (TValue)(object)(_value is Vector2 v2 ? v2.magnitude : Convert.ToSingle(_value));
            return (TValue)_value;
        }

        public bool isPressed => Get<float>() >= 0.5f;
    }

    public class PlayerInput : Behaviour
    {
        public bool inputIsActive { get; private set; } = true;

        public void DeactivateInput() => inputIsActive = false;
        public void ActivateInput() => inputIsActive = true;

        /// <summary>Host: the device gives the action a value; while input is active, On&lt;Action&gt; goes to the object's scripts.</summary>
        public void Perform(string actionName, object value)
        {
            if (inputIsActive && isActiveAndEnabled) gameObject.SendMessage("On" + actionName, new InputValue(value));
        }
    }

    public class InputAction
    {
        private static readonly List<InputAction> _enabled = new List<InputAction>();

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null) { this.name = name; }

        public void Enable() { if (!enabled) { enabled = true; _enabled.Add(this); } }
        public void Disable() { enabled = false; _enabled.Remove(this); }

        /// <summary>Host: the device gives every enabled action of that name a value; a release (zero) is not performed.</summary>
        public static void Perform(string actionName, object value)
        {
            if (new InputValue(value).Get<float>() == 0f) return;
            foreach (var action in _enabled.ToArray())
                if (action.name == actionName) action.performed?.Invoke(new CallbackContext(action, value));
        }

        public struct CallbackContext
        {
            private readonly object _value;
            public InputAction action { get; }
            internal CallbackContext(InputAction action, object value) { this.action = action; _value = value; }
            public TValue ReadValue<TValue>() where TValue : struct => new InputValue(_value).Get<TValue>();
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : Behaviour { }
}
