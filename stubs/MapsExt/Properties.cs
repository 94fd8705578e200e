// Stand-in for MapsExtended (MapsExt.Properties, v1.4.2): the property classes map objects are made of.
// Position, scale and rotation are linear: an animation blends between two keyframes' values.
using System.Collections.Generic;
using UnityEngine;

namespace MapsExt.Properties
{
    public interface ILinearProperty
    {
        /// <summary>This value blended toward <paramref name="end"/> (a property of the same kind) by t.</summary>
        ILinearProperty Lerp(ILinearProperty end, float t);
    }

    public class PositionProperty : ILinearProperty
    {
        public Vector2 Value { get; private set; }

        public PositionProperty() : this(0f, 0f)
        {
        }

        public PositionProperty(float x, float y)
        {
            Value = new Vector2(x, y);
        }

        public ILinearProperty Lerp(ILinearProperty end, float t)
        {
            Vector2 v = Vector2.LerpUnclamped(Value, ((PositionProperty)end).Value, t);
            return new PositionProperty(v.x, v.y);
        }
    }

    public class ScaleProperty : ILinearProperty
    {
        public Vector2 Value { get; private set; }

        public ScaleProperty() : this(1f, 1f)
        {
        }

        public ScaleProperty(float x, float y)
        {
            Value = new Vector2(x, y);
        }

        public ILinearProperty Lerp(ILinearProperty end, float t)
        {
            Vector2 v = Vector2.LerpUnclamped(Value, ((ScaleProperty)end).Value, t);
            return new ScaleProperty(v.x, v.y);
        }
    }

    public class RotationProperty : ILinearProperty
    {
        /// <summary>Degrees about Z.</summary>
        public float Value { get; private set; }

        public RotationProperty() : this(0f)
        {
        }

        public RotationProperty(float angle)
        {
            Value = angle;
        }

        public ILinearProperty Lerp(ILinearProperty end, float t)
        {
            return new RotationProperty(Mathf.LerpUnclamped(Value, ((RotationProperty)end).Value, t));
        }
    }

    public class SpawnIDProperty
    {
        public int Id { get; private set; }
        public int TeamId { get; private set; }

        public SpawnIDProperty() : this(0, 0)
        {
        }

        public SpawnIDProperty(int id, int teamId)
        {
            Id = id;
            TeamId = teamId;
        }
    }

    public class RopePositionProperty
    {
        public Vector2 StartPosition { get; private set; }
        public Vector2 EndPosition { get; private set; }

        public RopePositionProperty() : this(new Vector2(0f, 1f), new Vector2(0f, -1f))
        {
        }

        public RopePositionProperty(Vector2 start, Vector2 end)
        {
            StartPosition = start;
            EndPosition = end;
        }
    }

    public class AnimationProperty
    {
        public List<AnimationKeyframe> Keyframes { get; set; } = new List<AnimationKeyframe>();

        public AnimationProperty(params AnimationKeyframe[] keyframes)
        {
            Keyframes.AddRange(keyframes);
        }
    }
}
