// Stand-in for the Unity engine: the UI's Text and Button, printing what a player would see change.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string _text = "";

        public string text
        {
            get => _text;
            set { if (_text != value) Engine.Changed("text " + gameObject.name + ": " + value); _text = value; }
        }
    }

    public class Button : Behaviour
    {
        bool _interactable = true;

        public bool interactable
        {
            get => _interactable;
            set { if (_interactable != value) Engine.Changed("button " + gameObject.name + " interactable " + value); _interactable = value; }
        }

        internal override void OnEnabledChanged() => Engine.Changed("button " + gameObject.name + " enabled " + enabled);
    }
}
