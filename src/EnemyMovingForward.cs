/*
 * Movement rule for an enemy that moves straight toward negative X at a fixed 200 units per
 * second, keeping its starting Y and Z.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    public class EnemyMovingForward : IEnemyControl
    {
        public const float velocity = 200.0f;
        /// <summary>
        /// Position comes from the total lived time, not from steps; for example start X 1000 after
        /// 1.5 s gives 1000 − 300 = 700.
        /// </summary>
        public Vector3 calcPosition(float livedTime, Vector3 startPos)
        {
            return new Vector3()
            {
                X = startPos.X - livedTime * velocity,
                Y = startPos.Y,
                Z = startPos.Z
            };
        }
    }
}
