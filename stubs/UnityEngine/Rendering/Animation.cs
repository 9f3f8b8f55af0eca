// Stand-in for Unity: Animator, Animation and ParticleSystem, keeping parameters and playing state. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Not in Unity: the last trigger set and the last state played, for the host to read.
        [field: NonSerialized] public string lastTrigger { get; private set; }
        [field: NonSerialized] public string currentState { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name) => lastTrigger = name;

        public void Play(string stateName) => currentState = stateName;
    }

    public class Animation : Behaviour
    {
        [field: NonSerialized] public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        [field: NonSerialized] public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
