// Stands in for the Spine runtime's AnimationState and TrackEntry; with no skeleton art, every animation lasts a fixed second.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public event AnimationState.TrackEntryDelegate Complete;
        internal bool loop;
        internal float time;
        internal int cycles;

        internal void FireComplete()
        {
            Complete?.Invoke(this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        /// <summary>Simulated length of every animation, in seconds.</summary>
        public const float AnimationDuration = 1f;

        readonly Behaviour owner;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        internal AnimationState(Behaviour owner)
        {
            this.owner = owner;
        }

        /// <summary>Replaces what plays on the track; Complete fires at the end of each cycle (once when not looping).</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { loop = loop };
            tracks[trackIndex] = entry;
            Engine.FrameUpdate -= Update;
            Engine.FrameUpdate += Update;
            return entry;
        }

        void Update()
        {
            if (owner == null)
            {
                Engine.FrameUpdate -= Update;
                return;
            }
            if (!owner.isActiveAndEnabled)
            {
                return;
            }
            foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
            {
                entry.time += Time.deltaTime;
                while ((entry.loop || entry.cycles == 0) && entry.time >= (entry.cycles + 1) * AnimationDuration)
                {
                    entry.cycles++;
                    entry.FireComplete();
                }
            }
        }
    }
}
