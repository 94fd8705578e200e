// Stand-in for MapsExtended (MapsExt, v1.4.2): CustomMap and CustomMapSettings, a map as a .map file
// holds it (the serialiser writes and reads the fields). The version and the map's size in pixels are
// only kept for the file.
using UnityEngine;
using MapsExt.MapObjects;

namespace MapsExt
{
    public class CustomMap
    {
        private readonly string _id;
        private readonly string _name;
        private readonly string _version;
        private readonly CustomMapSettings _settings;
        private readonly MapObjectData[] _mapObjects;

        public CustomMap(string id, string name, string version, CustomMapSettings settings, MapObjectData[] mapObjects)
        {
            _id = id;
            _name = name;
            _version = version;
            _settings = settings;
            _mapObjects = mapObjects;
        }

        public string Id => _id;
        public string Name => _name;
        public CustomMapSettings Settings => _settings;
        public MapObjectData[] MapObjects => _mapObjects;
    }

    public class CustomMapSettings
    {
        private readonly Vector2 _mapSize;
        private readonly int _viewportHeight;

        public CustomMapSettings(Vector2 mapSize, int viewportHeight)
        {
            _mapSize = mapSize;
            _viewportHeight = viewportHeight;
        }

        /// <summary>Pixels of the view's height; 1080 px are 40 world units.</summary>
        public int ViewportHeight => _viewportHeight;
    }
}
