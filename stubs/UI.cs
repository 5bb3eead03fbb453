// A plain stand-in for the engine's UI, event system and audio mixer (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Audio), written from what the game's scripts call:
// plain holders of the values the scripts set and read. Nothing is drawn and nothing is heard.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value, minValue, maxValue = 1;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>For the example's screen: the snapshot in force and the values set.</summary>
        public AudioMixerSnapshot current { get; internal set; }
        public IReadOnlyDictionary<string, float> Values => values;

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        // The transition is immediate here: the snapshot becomes the current one.
        public void TransitionTo(float timeToReach) => audioMixer.current = this;
    }
}
