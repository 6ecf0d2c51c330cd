using Microsoft.Xna.Framework;

namespace Outer
{
    /// <summary>
    /// Base of every enemy: follows its IEnemyControl path from StartPos by the seconds it has
    /// lived, and dies once its health is gone.
    /// </summary>
    public abstract class EnemyEntity : GameObject.GameObject
    {
        protected IEnemyControl control;
        protected Vector3 startPos;
        protected int width, length;
        protected int power;
        protected int health;
        protected float livedTime;
        /// <summary>
        /// Weapon handed to the player on contact; null for a plain enemy.
        /// </summary>
        protected IWeapon extraWeapon;

        public Vector3 StartPos
        {
            get { return startPos; }
            set { startPos = value; }
        }
        public int Power { get { return power; } }
        public bool IsAlive { get { return health > 0; } }
        public IWeapon ExtraWeapon { get { return extraWeapon; } }

        public abstract BoundingBox Bouding { get; }

        public EnemyEntity(IEnemyControl control, Vector3 startPos)
        {
            this.control = control;
            this.startPos = startPos;
        }

        public EnemyEntity(EnemyEntity enemy)
            : base(enemy)
        {
            control = enemy.control;
            startPos = enemy.startPos;
            width = enemy.width;
            length = enemy.length;
            power = enemy.power;
            health = enemy.health;
            extraWeapon = enemy.extraWeapon;
        }

        public abstract EnemyEntity Clone();

        public virtual void Update(GameTime gameTime)
        {
            livedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            Position = control.calcPosition(livedTime, startPos);
        }

        /// <summary>
        /// Leaves health alone: each subclass lowers it after calling this.
        /// </summary>
        public virtual void GetDamage(Vector3 point, int dam)
        {
        }
    }
}
