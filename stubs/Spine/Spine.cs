// Stand-in for the Spine runtime and spine-unity: a SkeletonAnimation holds a Skeleton (its current
// skin) and an AnimationState (the current animation of each track); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, Queue<TrackEntry>> _queued = new Dictionary<int, Queue<TrackEntry>>();

        /// <summary>
        /// Any name is taken, where Spine throws for an animation the skeleton data lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            _tracks[trackIndex] = entry;
            _queued.Remove(trackIndex);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            if (!_tracks.ContainsKey(trackIndex))
            {
                _tracks[trackIndex] = entry;
                return entry;
            }
            if (!_queued.ContainsKey(trackIndex))
            {
                _queued[trackIndex] = new Queue<TrackEntry>();
            }
            _queued[trackIndex].Enqueue(entry);
            return entry;
        }

        /// <summary>The animation playing on a track, or the last queued one once the current has ended.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return _tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        }

        internal void Complete()
        {
            foreach (KeyValuePair<int, Queue<TrackEntry>> queue in _queued)
            {
                // An entry queued behind a looping animation never plays here, and delay is
                // ignored; Spine plays it at the loop's next end.
                if (queue.Value.Count > 0 && !_tracks[queue.Key].Loop)
                {
                    _tracks[queue.Key] = queue.Value.Dequeue();
                }
            }
        }
    }

    public class Skin
    {
        public string Name { get; internal set; }
    }

    public class Skeleton
    {
        public Skin Skin { get; private set; }

        /// <summary>
        /// Any skin name is taken, where Spine throws for a skin the skeleton data lacks.
        /// </summary>
        public void SetSkin(string skinName)
        {
            Skin = new Skin { Name = skinName };
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Spine.Skeleton Skeleton { get; } = new Spine.Skeleton();
    }

    /// <summary>A played animation ends after a second; what AddAnimation queued then plays.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
        float _elapsed;

        void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed >= 1f)
            {
                _elapsed = 0f;
                AnimationState.Complete();
            }
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour { }

    public class SkeletonUtility : MonoBehaviour
    {
        public readonly List<MonoBehaviour> constraints = new List<MonoBehaviour>();

        public void RegisterConstraint(MonoBehaviour constraint) { constraints.Add(constraint); }
        public void UnregisterConstraint(MonoBehaviour constraint) { constraints.Remove(constraint); }
    }
}
