// Stand-in of the Unity engine: the UI types and UnityEvent, kept as data; layout is not computed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }

        /// <summary>A copy whose calls on a mapped object go to its counterpart, as a wired call in a copied prefab does.</summary>
        internal UnityEvent Copy(Func<object, object> map) => new UnityEvent
        {
            calls = calls.Select(c => c.Target == null ? c : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(c.Target), c.Method)).ToList()
        };
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField] float m_FillAmount = 1;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp(value, 0, 1); }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_Value;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0, 1); }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
    }

    public class VerticalLayoutGroup : MonoBehaviour { }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
