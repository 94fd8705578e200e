// Stand-in for MapsExtended (MapsExt, v1.4.2): AnimationKeyframe and CurveType. A keyframe holds a
// piece's state (its linear properties) and how long, along which curve, the piece takes to reach it
// from the keyframe before.
using System.Collections.Generic;
using MapsExt.Properties;

namespace MapsExt
{
    public enum CurveType
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public class AnimationKeyframe
    {
        public List<ILinearProperty> ComponentValues { get; } = new List<ILinearProperty>();
        /// <summary>Seconds from the keyframe before; unused on the first, the start state.</summary>
        public float Duration { get; set; } = 1f;
        public CurveType CurveType { get; set; } = CurveType.Linear;

        public AnimationKeyframe(params ILinearProperty[] values)
        {
            ComponentValues.AddRange(values);
        }

        public T GetComponentValue<T>() where T : ILinearProperty
        {
            foreach (ILinearProperty value in ComponentValues)
            {
                if (value is T t) return t;
            }
            return default(T);
        }
    }
}
