// Stand-in for MapsExtended (MapsExt.Properties, v1.4.2): the property classes map objects are made of.
// Position, scale and rotation are linear: an animation blends between two keyframes' values.
using System.Collections.Generic;
using UnityEngine;

namespace MapsExt.Properties
{
    /// <summary>A property an animation keyframe may hold (position, scale, rotation).</summary>
    public interface ILinearProperty
    {
    }

    public class PositionProperty : ILinearProperty
    {
        public Vector2 Value { get; private set; }

        public PositionProperty(float x, float y)
        {
            Value = new Vector2(x, y);
        }

        /// <summary>This position blended toward <paramref name="end"/> by t.</summary>
        public PositionProperty Lerp(PositionProperty end, float t)
        {
            Vector2 v = Vector2.LerpUnclamped(Value, end.Value, t);
            return new PositionProperty(v.x, v.y);
        }
    }

    public class ScaleProperty : ILinearProperty
    {
        public Vector2 Value { get; private set; }

        public ScaleProperty(float x, float y)
        {
            Value = new Vector2(x, y);
        }

        public ScaleProperty Lerp(ScaleProperty end, float t)
        {
            Vector2 v = Vector2.LerpUnclamped(Value, end.Value, t);
            return new ScaleProperty(v.x, v.y);
        }
    }

    public class RotationProperty : ILinearProperty
    {
        /// <summary>Degrees about Z.</summary>
        public float Value { get; private set; }

        public RotationProperty(float angle)
        {
            Value = angle;
        }

        public RotationProperty Lerp(RotationProperty end, float t)
        {
            return new RotationProperty(Mathf.LerpUnclamped(Value, end.Value, t));
        }
    }

    /// <summary>Which spawn of which team; only kept for the file.</summary>
    public class SpawnIDProperty
    {
        private readonly int id;
        private readonly int teamId;

        public SpawnIDProperty(int id, int teamId)
        {
            this.id = id;
            this.teamId = teamId;
        }
    }

    public class RopePositionProperty
    {
        public Vector2 StartPosition { get; private set; }
        public Vector2 EndPosition { get; private set; }

        public RopePositionProperty(Vector2 start, Vector2 end)
        {
            StartPosition = start;
            EndPosition = end;
        }
    }

    public class AnimationProperty
    {
        public List<AnimationKeyframe> Keyframes { get; } = new List<AnimationKeyframe>();

        public AnimationProperty(params AnimationKeyframe[] keyframes)
        {
            Keyframes.AddRange(keyframes);
        }
    }
}
