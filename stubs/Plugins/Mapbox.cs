// Stand-in for the Mapbox map plug-in: geographic maths, and a map that works out its centre tile but draws nothing.
using System;
using System.Globalization;
using UnityEngine;

namespace Mapbox.Utils
{
    /// <summary>A pair of doubles; for positions x is the latitude and y the longitude.</summary>
    public struct Vector2d
    {
        public double x;
        public double y;

        public Vector2d(double m_x, double m_y)
        {
            x = m_x;
            y = m_y;
        }

        /// <summary>x goes to the world x axis, y to the world z axis.</summary>
        public Vector3 ToVector3xz()
        {
            return new Vector3((float)x, 0, (float)y);
        }
    }
}

namespace Mapbox.Unity.Utilities
{
    using Mapbox.Utils;

    public static class Conversions
    {
        public const double EarthRadius = 6378137;
        public const double OriginShift = Math.PI * EarthRadius;

        /// <summary>Web-Mercator metres (x east, y north) of a latitude/longitude.</summary>
        public static Vector2d LatLonToMeters(Vector2d m_latLon)
        {
            return new Vector2d(m_latLon.y * OriginShift / 180,
                Math.Log(Math.Tan((90 + m_latLon.x) * Math.PI / 360)) * EarthRadius);
        }

        /// <summary>World position (x east, y north) of a latitude/longitude on a map centred on m_refPoint (metres).</summary>
        public static Vector2d GeoToWorldPosition(Vector2d m_latLon, Vector2d m_refPoint, float m_scale = 1)
        {
            Vector2d meters = LatLonToMeters(m_latLon);
            return new Vector2d((meters.x - m_refPoint.x) * m_scale, (meters.y - m_refPoint.y) * m_scale);
        }
    }
}

namespace Mapbox.Unity.MeshGeneration.Data
{
    /// <summary>A map tile's object; the stand-in tile has no mesh or texture.</summary>
    public class UnityTile : MonoBehaviour
    {
    }
}

namespace Mapbox.Unity.Map
{
    using Mapbox.Unity.MeshGeneration.Data;
    using Mapbox.Unity.Utilities;
    using Mapbox.Utils;

    /// <summary>
    /// When enabled with a "lat,lon" centre it takes the tile under that point at Zoom as the world origin:
    /// CenterMercator is that tile's centre in metres and one tile is UnityTileSize world units. The tile is a child object.
    /// </summary>
    public class AbstractMap : MonoBehaviour
    {
        public string LatitudeLongitudeString;
        public int Zoom = 16;
        public float UnityTileSize = 100;
        public Vector2d CenterMercator;
        public float WorldRelativeScale = 1;
        UnityTile tile;

        void OnEnable()
        {
            if (string.IsNullOrEmpty(LatitudeLongitudeString))
            {
                return;
            }
            string[] parts = LatitudeLongitudeString.Split(',');
            double lat = double.Parse(parts[0], CultureInfo.InvariantCulture);
            double lon = double.Parse(parts[1], CultureInfo.InvariantCulture);
            int tiles = 1 << Zoom;
            double latRad = lat * Math.PI / 180;
            int tileX = (int)Math.Floor((lon + 180) / 360 * tiles);
            int tileY = (int)Math.Floor((1 - Math.Log(Math.Tan(latRad) + 1 / Math.Cos(latRad)) / Math.PI) / 2 * tiles);
            double size = 2 * Conversions.OriginShift / tiles;
            CenterMercator = new Vector2d((tileX + 0.5) * size - Conversions.OriginShift, Conversions.OriginShift - (tileY + 0.5) * size);
            WorldRelativeScale = (float)(UnityTileSize / size);

            string tileName = Zoom + "/" + tileX + "/" + tileY;
            if (tile == null)
            {
                tile = new GameObject(tileName).AddComponent<UnityTile>();
                tile.transform.SetParent(transform, false);
            }
            tile.name = tileName;
        }
    }
}
