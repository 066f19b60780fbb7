// Stand-in for the Spine runtime (namespace Spine): skeleton data as the views declare it, and an AnimationState that plays named animations over time, raising Event and Complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    [Serializable]
    public class EventData
    {
        public string Name;
    }

    // An event key of an animation: its data and its time in the animation.
    [Serializable]
    public class Event
    {
        public EventData Data;
        public float Time;
    }

    [Serializable]
    public class Animation
    {
        public string Name;
        public float duration;
        public List<Event> events = new List<Event>();
    }

    [Serializable]
    public class SlotData
    {
        public string Name;
        public float a = 1;
    }

    [Serializable]
    public class SkeletonData
    {
        public List<Animation> Animations = new List<Animation>();
        public List<SlotData> Slots = new List<SlotData>();

        public Animation FindAnimation(string animationName)
        {
            return Animations.Find(a => a.Name == animationName);
        }

        public SlotData FindSlot(string slotName)
        {
            return Slots.Find(s => s.Name == slotName);
        }
    }

    public class Slot
    {
        public SlotData Data;
        public float A;
    }

    public class Skin
    {
        public string Name;
    }

    public class Skeleton
    {
        public SkeletonData data;
        public List<Slot> Slots;
        public Skin Skin;

        public Skeleton(SkeletonData data)
        {
            this.data = data;
            SetSlotsToSetupPose();
        }

        // There are no bones here, so the setup pose is the slots' setup colours.
        public void SetToSetupPose()
        {
            SetSlotsToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            Slots = data.Slots.ConvertAll(d => new Slot { Data = d, A = d.a });
        }

        public void SetSkin(string skinName)
        {
            // Spine's SetSkin(string) throws an ArgumentException when the skeleton data has no
            // skin of that name, but this stub makes a Skin for any name.
            Skin = new Skin { Name = skinName };
        }
    }

    public class AnimationStateData
    {
        public SkeletonData SkeletonData { get; private set; }

        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }
    }

    // An animation playing on a track.
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1;
        public float TrackTime { get; set; }
        float lastTime = -1;

        // Moves on by delta and notes, in order, the events passed (time in (last, now]) and each end reached (a null event).
        internal void Advance(float delta, List<(TrackEntry, Event)> fired)
        {
            float from = lastTime, to = TrackTime + delta, duration = Animation.duration;
            TrackTime = lastTime = to;
            if (!Loop || duration <= 0)
            {
                Fire(0, from, to, fired);
                if (from < duration && to >= duration) fired.Add((this, null));
                return;
            }
            int last = (int)(to / duration);
            for (int cycle = from < 0 ? 0 : (int)(from / duration); cycle <= last; cycle++)
            {
                Fire(cycle * duration, from, to, fired);
                if (cycle < last) fired.Add((this, null));
            }
        }

        void Fire(float offset, float from, float to, List<(TrackEntry, Event)> fired)
        {
            foreach (Event e in Animation.events)
            {
                float t = offset + e.Time;
                if (t > from && t <= to) fired.Add((this, e));
            }
        }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Dictionary<string, Animation> undeclared = new Dictionary<string, Animation>();

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = Find(animationName), Loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        // A name the skeleton does not declare plays for 1 s without events.
        Animation Find(string animationName)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            // Spine's SetAnimation throws an ArgumentException for an animation the skeleton data
            // lacks. This stub instead logs once per name and reuses a cached 1 s animation.
            if (animation == null && !undeclared.TryGetValue(animationName, out animation))
            {
                Debug.Log("Spine: animation \"" + animationName + "\" is not declared; it lasts 1 s");
                animation = undeclared[animationName] = new Animation { Name = animationName, duration = 1 };
            }
            return animation;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        // Moves every track on, then raises what they passed, so that handlers may set or clear animations.
        public void Update(float delta)
        {
            // In Spine, Event and Complete are raised while AnimationState.Apply runs, not during
            // Update. This stub has no Apply and raises both here.
            List<(TrackEntry, Spine.Event)> fired = new List<(TrackEntry, Spine.Event)>();
            foreach (TrackEntry entry in tracks)
            {
                if (entry != null) entry.Advance(delta * TimeScale * entry.TimeScale, fired);
            }
            foreach ((TrackEntry entry, Spine.Event e) in fired)
            {
                if (e == null) Complete?.Invoke(entry);
                else Event?.Invoke(entry, e);
            }
        }
    }
}
