// Stand-in for UnityEngine's Animator, AnimatorStateInfo, Animation, AnimationCurve, Keyframe and
// ParticleSystem (Unity engine is not on this machine). Nothing moves: the values set are stored.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
    }

    public class Animator : Behaviour
    {
        // The bools and triggers given; a trigger reads as true through GetBool once set.
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _bools[name] = value;
        public void SetTrigger(string name) => _bools[name] = true;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool b) && b;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return true;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        // Linear between keys (given in time order), held flat before the first and after the last;
        // 0 with no keys.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
