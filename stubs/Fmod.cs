// Stand-in for the FMOD audio engine and its engine integration (FMOD.Studio, FMODUnity): not
// FMOD, a plain replacement that plays nothing and keeps what the game asked for. See README.md.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    /// <summary>What an event instance holds: its path, whether it plays, its parameters.</summary>
    public class EventState
    {
        public string path;
        public bool playing, released;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public readonly Dictionary<string, string> labels = new Dictionary<string, string>();
    }

    /// <summary>A default instance ignores calls.</summary>
    public struct EventInstance
    {
        public EventState state;
        public void start() { if (state != null) state.playing = true; }
        public void stop(STOP_MODE mode) { if (state != null) state.playing = false; }
        public void release() { if (state != null) state.released = true; }
        public void setParameterByName(string name, float value) { if (state != null) state.parameters[name] = value; }
        public void setParameterByNameWithLabel(string name, string label) { if (state != null) state.labels[name] = label; }
    }

    /// <summary>A default bus ignores calls. Without routing, every event plays on every bus.</summary>
    public struct Bus
    {
        internal float[] volume;
        public void setVolume(float value) { if (volume != null) volume[0] = value; }
        public void getVolume(out float value) => value = volume?[0] ?? 0;

        public void stopAllEvents(STOP_MODE mode)
        {
            if (volume == null) return;
            foreach (var e in FMODUnity.RuntimeManager.Instances) e.stop(mode);
        }
    }
}

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;
    }

    public static class RuntimeManager
    {
        /// <summary>The one-shot events played, in order.</summary>
        public static readonly List<string> Played = new List<string>();
        public static readonly List<FMOD.Studio.EventInstance> Instances = new List<FMOD.Studio.EventInstance>();
        static readonly Dictionary<string, FMOD.Studio.Bus> buses = new Dictionary<string, FMOD.Studio.Bus>();

        public static void PlayOneShot(string path, UnityEngine.Vector3 position = default) => Played.Add(path);

        public static FMOD.Studio.Bus GetBus(string path)
        {
            if (!buses.TryGetValue(path, out var bus)) buses[path] = bus = new FMOD.Studio.Bus { volume = new float[] { 1 } };
            return bus;
        }

        public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference)
        {
            var instance = new FMOD.Studio.EventInstance { state = new FMOD.Studio.EventState { path = eventReference.Path } };
            Instances.Add(instance);
            return instance;
        }

        internal static void Clear() { Played.Clear(); Instances.Clear(); buses.Clear(); }
    }
}
