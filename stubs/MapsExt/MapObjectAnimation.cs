// Stand-in for MapsExtended (MapsExt, v1.4.2): MapObjectAnimation, which plays a piece's keyframes. The
// first keyframe is the start state; each later one is reached from the one before in its Duration
// (seconds) along its CurveType, and after the last the animation starts over from the first.
using System.Collections.Generic;
using MapsExt.Properties;
using UnityEngine;

namespace MapsExt
{
    public class MapObjectAnimation : MonoBehaviour
    {
        public List<AnimationKeyframe> keyframes;
        /// <summary>Seconds played.</summary>
        public float time;

        // With the physics step, so a body standing on the piece is carried the way it moves.
        private void FixedUpdate()
        {
            time += Time.fixedDeltaTime;
            float total = 0f;
            for (int i = 1; i < keyframes.Count; i++) total += keyframes[i].Duration;
            if (total <= 0f) return;
            float t = time % total;
            for (int i = 1; i < keyframes.Count; i++)
            {
                AnimationKeyframe to = keyframes[i];
                if (t <= to.Duration || i == keyframes.Count - 1)
                {
                    float f = to.Duration > 0f ? Mathf.Clamp01(t / to.Duration) : 1f;
                    Apply(keyframes[i - 1], to, Ease(to.CurveType, f));
                    return;
                }
                t -= to.Duration;
            }
        }

        private static float Ease(CurveType curve, float t)
        {
            switch (curve)
            {
                case CurveType.EaseIn: return t * t;
                case CurveType.EaseOut: return 1f - (1f - t) * (1f - t);
                case CurveType.EaseInOut: return t * t * (3f - 2f * t);
                default: return t;
            }
        }

        private void Apply(AnimationKeyframe from, AnimationKeyframe to, float t)
        {
            PositionProperty position = from.GetComponentValue<PositionProperty>().Lerp(to.GetComponentValue<PositionProperty>(), t);
            ScaleProperty scale = from.GetComponentValue<ScaleProperty>().Lerp(to.GetComponentValue<ScaleProperty>(), t);
            RotationProperty rotation = from.GetComponentValue<RotationProperty>().Lerp(to.GetComponentValue<RotationProperty>(), t);
            transform.localPosition = position.Value;
            transform.localScale = new Vector3(scale.Value.x, scale.Value.y, 1f);
            transform.localRotation = Quaternion.Euler(0f, 0f, rotation.Value);
        }
    }
}
