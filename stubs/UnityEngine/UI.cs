// Stand-in for Unity's UI, events and scene manager (no Unity here): the parts keep what the
// scripts set on them; a slider keeps its value within 0..maxValue, as the engine's does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() => Array.ForEach(calls.ToArray(), c => c());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => Array.ForEach(calls.ToArray(), c => c(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
    }

    public class Slider : Behaviour
    {
        float current, top = 1;
        public float maxValue { get => top; set { top = value; current = Math.Clamp(current, 0, top); } }
        public float value { get => current; set => current = Math.Clamp(value, 0, top); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host-side: the builder of each scene index, registered by the scenes stand-in.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return Engine.pendingLoad = new AsyncOperation();
        }
    }
}
