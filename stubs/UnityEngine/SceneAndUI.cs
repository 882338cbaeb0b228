// Stand-in for the Unity engine, which can't be had here: scene loading and the UI events that the
// scripts use.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene loads at the start of the next frame.
    /// </summary>
    public static class SceneManager
    {
        internal static int pending = -1;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public event Action onClick;

        internal void Submit() => onClick?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public static class ExecuteEvents
    {
        public static readonly Action<GameObject> submitHandler = target => target.GetComponent<UI.Button>()?.Submit();

        public static void Execute(GameObject target, PointerEventData eventData, Action<GameObject> functor) => functor(target);
    }
}
