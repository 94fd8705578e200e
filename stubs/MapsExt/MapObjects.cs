// Stand-in for MapsExtended (MapsExt.MapObjects, v1.4.2): the map object data a CustomMap lists. Each
// piece kind has its own class so a map file names what to build; MapsExtended.LoadMap builds them.
using MapsExt.Properties;

namespace MapsExt.MapObjects
{
    public abstract class MapObjectData
    {
        public bool Active { get; set; } = true;
    }

    public abstract class SpatialMapObjectData : MapObjectData
    {
        public PositionProperty Position { get; set; } = new PositionProperty();
        public ScaleProperty Scale { get; set; } = new ScaleProperty();
        public RotationProperty Rotation { get; set; } = new RotationProperty();
        public AnimationProperty Animation { get; set; } = new AnimationProperty();
    }

    public class GroundData : SpatialMapObjectData
    {
    }

    public class GroundCircleData : SpatialMapObjectData
    {
    }

    public class BoxData : SpatialMapObjectData
    {
    }

    public class BoxDestructibleData : SpatialMapObjectData
    {
    }

    public class SawData : SpatialMapObjectData
    {
    }

    public class SawDynamicData : SpatialMapObjectData
    {
    }

    public class BallData : SpatialMapObjectData
    {
    }

    public class SpawnData : MapObjectData
    {
        public SpawnIDProperty Id { get; set; } = new SpawnIDProperty();
        public PositionProperty Position { get; set; } = new PositionProperty();
    }

    public class RopeData : MapObjectData
    {
        public RopePositionProperty Position { get; set; } = new RopePositionProperty();
    }
}
