// Stand-in for Unity's Input System package: PlayerInput with named action maps, InputAction and its callback context. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Disabled,
        Waiting,
        Started,
        Performed,
        Canceled
    }

    public class InputActionMap
    {
        internal readonly List<InputAction> actions = new List<InputAction>();

        internal InputActionMap(string name)
        {
            this.name = name;
        }

        public string name { get; }

        internal InputAction Find(string actionName) => actions.Find(a => a.name == actionName);
    }

    public class InputAction
    {
        internal readonly List<Action<CallbackContext>> handlers = new List<Action<CallbackContext>>();
        internal bool inProgress;

        internal InputAction(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public struct CallbackContext
        {
            readonly object value;

            internal CallbackContext(InputAction action, InputActionPhase phase, object value)
            {
                this.action = action;
                this.phase = phase;
                this.value = value;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;
        }
    }

    // The host binds handlers as the game's input asset would (Bind), then plays input (Trigger) into the current map.
    public class PlayerInput : Behaviour
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public InputActionMap currentActionMap { get; private set; }

        // Leaving a map disables it: each of its actions in progress is cancelled, with a zero value, as in Unity.
        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            InputActionMap map = maps.Find(m => m.name == mapNameOrId);
            if (map == null)
            {
                Debug.LogError("Cannot find action map '" + mapNameOrId + "'");
                return;
            }
            InputActionMap left = currentActionMap;
            currentActionMap = map;
            if (left != map)
                foreach (InputAction action in left.actions.FindAll(a => a.inProgress))
                    Call(action, InputActionPhase.Canceled, null);
        }

        // The first map bound becomes the current one, as Unity starts in the default (first) map.
        public void Bind(string mapName, string actionName, Action<InputAction.CallbackContext> handler)
        {
            InputActionMap map = maps.Find(m => m.name == mapName);
            if (map == null)
            {
                maps.Add(map = new InputActionMap(mapName));
                currentActionMap ??= map;
            }
            InputAction action = map.Find(actionName);
            if (action == null)
                map.actions.Add(action = new InputAction(actionName));
            action.handlers.Add(handler);
        }

        // Calls the handlers of that action in the current map; false when the current map has no such action.
        public bool Trigger(string actionName, InputActionPhase phase, object value = null)
        {
            InputAction action = currentActionMap?.Find(actionName);
            if (action == null || !isActiveAndEnabled)
                return false;
            Call(action, phase, value);
            return true;
        }

        // Started puts an action in progress until it is cancelled.
        static void Call(InputAction action, InputActionPhase phase, object value)
        {
            action.inProgress = phase == InputActionPhase.Started || (action.inProgress && phase != InputActionPhase.Canceled);
            var context = new InputAction.CallbackContext(action, phase, value);
            foreach (Action<InputAction.CallbackContext> handler in action.handlers.ToArray())
            {
                try
                {
                    handler(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
