using System;
using Microsoft.Xna.Framework;

namespace Outer
{
    /// <summary>
    /// Moves left at a fixed speed while Z runs back and forth in straight lines (a triangle
    /// wave) around the start Z, one period per CYCLE.
    /// </summary>
    public class EnemyMovingZigzag2 : IEnemyControl
    {
        public const float CYCLE = 5f;
        public const float velocity = 200;
        public const float a = 128;

        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            // The wave starts at 0, reaches 1 at a quarter cycle and -1 at three quarters.
            float phase = livedTime / CYCLE + 0.25f;
            float wave = 1 - 4 * Math.Abs(phase - (float)Math.Floor(phase) - 0.5f);
            return new Vector3()
            {
                X = startPos.X - livedTime * velocity,
                Y = startPos.Y,
                Z = startPos.Z + a * wave
            };
        }
    }
}
