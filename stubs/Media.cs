// Stand-in for the game engine's animation, rendering, UI, events, input system and audio mixer
// (UnityEngine, .UI, .Events, .EventSystems, .Audio, .InputSystem, TMPro): not the engine, a
// plain replacement that draws and plays nothing. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Parameters, and the clips' animation events as the scene lists them: while the parameter
    /// is on (bool true, float above 0, trigger set) the function is sent every `seconds`; a
    /// trigger is used up when its event fires; an empty parameter fires once after the start.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField] internal List<(string parameter, string function, float seconds)> events = new List<(string, string, float)>();
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        float age;
        float[] timers;

        public void AddEvent(string parameter, string function, float seconds) => events.Add((parameter, function, seconds));
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetTrigger(string name) { values[name] = 1; triggers.Add(name); }
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0;
        /// <summary>Reads a bool, or whether a trigger is still set.</summary>
        public bool GetBool(string name) => GetFloat(name) > 0;

        internal void Step()
        {
            if (timers == null || timers.Length != events.Count) timers = new float[events.Count];
            age += Time.deltaTime;
            for (int i = 0; i < events.Count; i++)
            {
                var (parameter, function, seconds) = events[i];
                if (parameter == "")
                {
                    if (age >= seconds && age - Time.deltaTime < seconds) Engine.SendAll(gameObject, function);
                    continue;
                }
                if (!GetBool(parameter)) { timers[i] = 0; continue; }
                timers[i] += Time.deltaTime;
                if (timers[i] < seconds - 1e-5f) continue;
                timers[i] -= seconds;
                if (triggers.Remove(parameter)) values[parameter] = 0;
                Engine.SendAll(gameObject, function);
            }
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing ever sets this back to false in this stub, unlike Unity, where it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>Editor drawing: draws nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToList()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToList()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        float current;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        /// <summary>A new value calls onValueChanged.</summary>
        public float value
        {
            get => current;
            // Values are not clamped here, unlike Unity, where the slider clamps to its minValue
            // to maxValue range (0 to 1 by default) before it stores the value and calls
            // onValueChanged.
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and gives true in this stub, unlike Unity, which gives false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputDeviceDescription { public string deviceClass; }
    public class InputDevice { public InputDeviceDescription description; }
    public class InputControl { public InputDevice device; }

    public class InputAction
    {
        /// <summary>Made by the host for each press, move and release.</summary>
        public struct CallbackContext
        {
            readonly object value;
            public InputActionPhase phase { get; }
            public InputControl control { get; }

            public CallbackContext(InputActionPhase phase, object value, string deviceClass)
            {
                this.phase = phase;
                this.value = value;
                control = new InputControl { device = new InputDevice { description = new InputDeviceDescription { deviceClass = deviceClass } } };
            }

            /// <summary>
            /// A wrong type gives default in this stub, unlike Unity, which throws.
            /// </summary>
            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }
    }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        /// <summary>
        /// A plain field here, unlike TextMeshPro, where setting value refreshes the dropdown and
        /// calls onValueChanged.
        /// </summary>
        public int value;
    }
}
