using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    /// <summary>
    /// Pick-up in an enemy slot: touching it costs no health and hands the player a TwinGun; it
    /// can also be shot down like a small enemy.
    /// </summary>
    public class PowerUpEntity : EnemyEntity
    {
        protected PlanarObject powerUp;

        public override BoundingBox Bouding
        {
            get
            {
                Vector3 center = Position - new Vector3(width / 2, 0, length / 2);
                return new BoundingBox(new Vector3(center.X, center.Y - 1f, center.Z), new Vector3(center.X + width, center.Y + 1f, center.Z + length));
            }
        }

        public PowerUpEntity(ContentManager content, IEnemyControl control, Vector3 startPos) : base(control, startPos)
        {
            powerUp = new PlanarObject(content.Load<Texture2D>("powerup"), new PlaneEffect(content));
            powerUp.Position = new Vector3(-powerUp.Width / 2, 0, -powerUp.Length / 2);
            addChild(powerUp);
            power = 0;
            health = 10;
            width = powerUp.Width;
            length = powerUp.Length;
            extraWeapon = new TwinGun(content);
        }

        /// <summary>
        /// Clone constructor: copies the plane; the clones share the sample's TwinGun.
        /// </summary>
        public PowerUpEntity(PowerUpEntity powerUp) : base(powerUp)
        {
            this.powerUp = new PlanarObject(powerUp.powerUp);
            addChild(this.powerUp);
        }

        public override EnemyEntity Clone()
        {
            return new PowerUpEntity(this);
        }

        public override void GetDamage(Vector3 point, int dam)
        {
            base.GetDamage(point, dam);
            health -= dam;
        }
    }
}
