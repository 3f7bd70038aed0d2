// Plain stand-in for Unity's UI components and the Analytics namespace that src/ names.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        bool on, open = true;
        public bool isOn { get => on; set { if (on != value) { on = value; Engine.Report((value ? "ticked " : "unticked ") + name); } } }
        public bool interactable { get => open; set { if (open != value) { open = value; Engine.Report(name + (value ? " open" : " locked")); } } }
    }

    public class Text : MonoBehaviour
    {
        string shown;
        public string text { get => shown; set { if (shown != value) { shown = value; Engine.Report(name + ": " + value); } } }
    }
}

namespace UnityEngine.Analytics
{
    // LockController names this namespace; it uses nothing in it.
    internal static class Analytics { }
}
