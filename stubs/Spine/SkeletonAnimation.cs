// Stand-in for spine-unity's SkeletonAnimation: the component that holds a skeleton and its AnimationState and moves it on each frame.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // What the skeleton data asset holds in Spine: the views declare it with AddAnimation/AddSlots.
        public SkeletonData skeletonData = new SkeletonData();
        // Played on track 0 (looping if loop) when the component wakes.
        public string AnimationName;
        public bool loop;
        public string initialSkinName;
        public float timeScale = 1;

        [NonSerialized] Skeleton skeletonRuntime;
        [NonSerialized] AnimationState stateRuntime;

        public Skeleton skeleton
        {
            get
            {
                Initialize();
                return skeletonRuntime;
            }
        }

        public AnimationState state
        {
            get
            {
                Initialize();
                return stateRuntime;
            }
        }

        // Builder API: an animation of this skeleton, its length in seconds and its events at times.
        public void AddAnimation(string name, float duration, params (float time, string eventName)[] events)
        {
            Animation animation = new Animation { Name = name, duration = duration };
            foreach ((float time, string eventName) in events)
            {
                animation.events.Add(new Event { Time = time, Data = new EventData { Name = eventName } });
            }
            animation.events.Sort((x, y) => x.Time.CompareTo(y.Time));
            skeletonData.Animations.Add(animation);
        }

        // Builder API: the slots the game finds by name.
        public void AddSlots(params string[] names)
        {
            foreach (string name in names) skeletonData.Slots.Add(new SlotData { Name = name });
        }

        void Initialize()
        {
            if (stateRuntime != null) return;
            skeletonRuntime = new Skeleton(skeletonData);
            if (!string.IsNullOrEmpty(initialSkinName)) skeletonRuntime.SetSkin(initialSkinName);
            stateRuntime = new AnimationState(new AnimationStateData(skeletonData));
            if (!string.IsNullOrEmpty(AnimationName)) stateRuntime.SetAnimation(0, AnimationName, loop);
        }

        void Awake()
        {
            Initialize();
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
