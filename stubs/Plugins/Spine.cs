// Stand-in for Spine-Unity (Spine, Spine.Unity): AnimationState plays a named animation; a non-looping one
// completes after a set time and raises Complete; skins and attachments are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation;
        public bool Loop;
        public float Delay, TrackTime;
        public event AnimationState.TrackEntryDelegate Complete;
        internal void RaiseComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry entry);
        /// <summary>
        /// Every animation lasts this one second here, whatever its name; in Spine the length comes
        /// from the animation data.
        /// </summary>
        public const float ClipLength = 1f;
        public event TrackEntryDelegate Complete;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, Queue<TrackEntry>> queued = new Dictionary<int, Queue<TrackEntry>>();

        public TrackEntry GetCurrent(int track) => current.TryGetValue(track, out TrackEntry e) ? e : null;
        public TrackEntry SetAnimation(int track, string name, bool loop)
        {
            var e = new TrackEntry { Animation = name, Loop = loop };
            current[track] = e;
            queued.Remove(track);
            return e;
        }
        public TrackEntry AddAnimation(int track, string name, bool loop, float delay)
        {
            var e = new TrackEntry { Animation = name, Loop = loop, Delay = delay };
            if (!current.ContainsKey(track)) { current[track] = e; return e; }
            if (!queued.ContainsKey(track)) queued[track] = new Queue<TrackEntry>();
            queued[track].Enqueue(e);
            return e;
        }

        public void Update(float dt)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                TrackEntry e = current[track];
                float before = e.TrackTime;
                e.TrackTime += dt;
                // A looping entry raises Complete only once, when it first passes the clip length;
                // Spine raises it at the end of every loop.
                bool ended = before < ClipLength && e.TrackTime >= ClipLength;
                if (ended) { e.RaiseComplete(); Complete?.Invoke(e); }
                if (queued.TryGetValue(track, out Queue<TrackEntry> q) && q.Count > 0 && (ended || e.Loop) && e.TrackTime >= ClipLength + q.Peek().Delay)
                    current[track] = q.Dequeue();
            }
        }
    }

    public class Skin { public string Name; public Skin(string n) { Name = n; } }

    public class Skeleton
    {
        public Skin Skin;
        public readonly Dictionary<string, string> Attachments = new Dictionary<string, string>();
        public void SetSkin(string name) => Skin = new Skin(name);
        public void SetSkin(Skin skin) => Skin = skin;
        public void SetSlotsToSetupPose() => Attachments.Clear();
        public void SetAttachment(string slot, string attachment) => Attachments[slot ?? ""] = attachment;
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : PropertyAttribute { }
    public class PropertyAttribute : Attribute { }

    public class SkeletonRenderer : Behaviour
    {
        [NonSerialized] Spine.AnimationState state0;
        [NonSerialized] Spine.Skeleton skeleton0;
        public Spine.AnimationState AnimationState => state0 ?? (state0 = Start());
        public Spine.AnimationState state => AnimationState;
        public Spine.Skeleton Skeleton => skeleton0 ?? (skeleton0 = new Spine.Skeleton());
        /// <summary>
        /// Initialize ignores its flag and does nothing; the real renderer rebuilds its skeleton
        /// and animation state when asked to overwrite.
        /// </summary>
        public void Initialize(bool overwrite) { }
        public void LateUpdate() { }
        Spine.AnimationState Start()
        {
            var s = new Spine.AnimationState();
            Host.SpineUpdate += dt => { if (!destroyed && gameObject.activeInHierarchy) s.Update(dt); };
            return s;
        }
    }

    public class SkeletonGraphic : SkeletonRenderer { public Color color = Color.white; public bool raycastTarget; }
    public class SkeletonAnimation : SkeletonRenderer { }
}
