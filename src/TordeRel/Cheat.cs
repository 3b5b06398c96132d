/*
 * A singleton that holds whether the cheat GUI is allowed and whether it is toggled on. It exposes
 * both to the cheat GUI and offers an action to toggle visibility.
 */
using TordeRel.CheatGui;
using UnityEngine;

namespace TordeRel
{
    public class Cheat : SingletonInitializationBehaviour<Cheat>
    {
        [SerializeField]
        private bool _allowGui;
        [System.NonSerialized]
        public bool showGui;

        [CheatGui.CheatGuiDisplayable(true, true)]
        public bool allowGui
        {
            // The GUI is always allowed in the editor, whatever the serialized flag says.
            get { return _allowGui || Application.isEditor; }
        }

        [CheatGui.CheatGuiDisplayable(true, true)]
        public bool isGuiVisible
        {
            get { return allowGui && showGui; }
        }

        protected override void Awake()
        {
            base.Awake();
            // showGui is not serialized, so every run starts with the GUI hidden.
            showGui = false;
        }

        [CheatGui.CheatGuiInvokable(true, true)]
        private void ToggleGuiVisibility()
        {
            showGui = !showGui;
        }
    }
}
