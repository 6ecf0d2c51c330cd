using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    /// <summary>
    /// Drifts left at a fixed speed while tracing a heart-shaped loop around the start point once
    /// per CYCLE.
    /// </summary>
    public class EnemyMovingHeart : IEnemyControl
    {
        public const float CYCLE = 5f;
        public const float velocity = 200;
        public const float a = 128;

        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            // The heart curve x = 16 sin^3 t, y = 13 cos t - 5 cos 2t - 2 cos 3t - cos 4t, scaled
            // so its half width is a; y is turned to minus Z so the lobes are on top on screen.
            double t = livedTime / CYCLE * 2 * Math.PI;
            double x = 16 * Math.Pow(Math.Sin(t), 3);
            double y = 13 * Math.Cos(t) - 5 * Math.Cos(2 * t) - 2 * Math.Cos(3 * t) - Math.Cos(4 * t);
            return new Vector3()
            {
                X = (float)(startPos.X - livedTime * velocity + a / 16 * x),
                Y = startPos.Y,
                Z = (float)(startPos.Z - a / 16 * y)
            };
        }
    }
}
