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
        public PositionProperty Position { get; set; }
        public ScaleProperty Scale { get; set; }
        public RotationProperty Rotation { get; set; }
        public AnimationProperty Animation { get; set; }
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
        /// <summary>Kept for the file: which spawn of which team.</summary>
        public SpawnIDProperty Id { get; set; }
        public PositionProperty Position { get; set; }
    }

    public class RopeData : MapObjectData
    {
        public RopePositionProperty Position { get; set; }
    }
}
