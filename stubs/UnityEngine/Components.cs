// Stand-in of the Unity engine: renderers, art, animation, light and audio, kept as data; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public AudioClip clip;

        public void Play() { }
    }
}
