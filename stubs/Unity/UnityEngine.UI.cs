// Stand-in for the Unity engine: UI widgets (UnityEngine.UI), events (UnityEngine.Events),
// event triggers (UnityEngine.EventSystems), scene loading (UnityEngine.SceneManagement) and the
// social platform (UnityEngine.SocialPlatforms). Widgets hold their values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added in code; Instantiate gives a clone an empty event.</summary>
    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerClick, Drag, BeginDrag, EndDrag }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }

    /// <summary>StandInEngine.Fire runs the entries matching an event.</summary>
    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap }
    public enum VerticalWrapMode { Truncate }

    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        float v;
        /// <summary>Clamped to [minValue, maxValue]; a change raises onValueChanged.</summary>
        public float value
        {
            get { return v; }
            set { var n = Math.Max(minValue, Math.Min(maxValue, value)); if (n == v) return; v = n; onValueChanged.Invoke(n); }
        }
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// This is a plain field in this stub, so setting it scrolls no content, unlike Unity's
        /// ScrollRect, where it moves the view.
        /// </summary>
        public float verticalNormalizedPosition;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A load requested now happens at the start of the next frame (both forms): every
    /// object not kept by DontDestroyOnLoad is destroyed, then the registered builder runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { StandInEngine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return StandInEngine.RequestScene(sceneName); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// This stub's body does nothing, unlike Unity on iOS, where the value decides whether Game
    /// Center shows its banner when an achievement is completed.
    /// </summary>
    public static class GameCenterPlatform { public static void ShowDefaultAchievementCompletionBanner(bool value) { } }
}

namespace UnityEngine
{
    /// <summary>No game service here: sign-in answers false (on the next frame).</summary>
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string userName { get { return ""; } }
            public string id { get { return ""; } }
            public bool authenticated { get { return false; } }
            public bool underage { get { return false; } }
            public void Authenticate(Action<bool> callback) { StandInEngine.NextFrame(() => callback(false)); }
        }
        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() { Console.WriteLine("Social.ShowLeaderboardUI"); }
        public static void ShowAchievementsUI() { Console.WriteLine("Social.ShowAchievementsUI"); }
    }
}
