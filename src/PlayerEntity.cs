/*
 * The player's ship. Each Update reads the keyboard to move the ship in Z with a banking tilt,
 * spins its propeller and clock parts, fires through the current IWeapon, and advances the bullets
 * and the weapon. A hit starts a two-second invulnerable state in which the ship blinks. Bullets
 * are kept both in ShootedBullet and under BulletControl, and only ShootBullet and DestroyBullet
 * keep the two in step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace Outer
{
    public enum PlayerState
    {
        Normal,
        Invisible
    }

    public class PlayerEntity : GameObject.GameObject
    {
        public event EventHandler onDieEvent;
        const float ROTATE_SPEED = 0.05f;
        const float SPINNING_CYCLE = 1f;
        const float FLICK_CYCLE = 0.25f;
        const float INVISIBLE_TIME = 2f;
        public BoundingBox Bouding
        {
            get
            {
                // The model is drawn on the negative X side of Position, matching the
                // player_control offset. The box therefore spans X from Position.X - width to
                // Position.X and is centered in Z, and bullets start at Position, the front edge.
                Vector3 center = Position - new Vector3(width, 0, length / 2);
                return new BoundingBox(new Vector3(center.X, center.Y - 1f, center.Z), new Vector3(center.X + width, center.Y + 1f, center.Z + length));

            }
        }
        private int width, length;
        private PlayerState state;
        private int health;
        private int score;
        /// <summary>
        /// Blink phase from -1 to 1; Draw uses its absolute value as alpha, so -1 and 1 are opaque
        /// and 0 is fully transparent.
        /// </summary>
        private float flick;
        private float invisible;
        private List<BulletEntity> shootedBullet;
        public List<BulletEntity> ShootedBullet
        {
            get { return shootedBullet; }
        }
        private IWeapon weapon;

        /// <summary>
        /// Bank amount, kept within -1..1.
        /// </summary>
        private float rotateAmount;
        private float spinningPos;
        private SoundEffect laser_sound;

        /// <summary>
        /// One effect is shared by every player plane, so setting its alpha fades the whole ship.
        /// </summary>
        private PlaneEffect planeEffect;
        private EmptyObject bulletControl;
        public EmptyObject BulletControl { get { return bulletControl; } }
        private EmptyObject player_body;
        private EmptyObject player_propeller;
        private EmptyObject player_clock;
        private EmptyObject player_control;
        
        public int Health { get { return health; } }
        public int Score { get { return score; } set { score = value; } }
        public IWeapon Weapon { get { return weapon; } set { weapon = value; } }

        public PlayerEntity(ContentManager content)
        {

            position = Vector3.Zero;
            health = 99;
            state = PlayerState.Normal;
            weapon = new BasicGun(content);
            shootedBullet = new List<BulletEntity>();
            bulletControl = new EmptyObject();
            planeEffect = new PlaneEffect(content);
            PlanarObject playerPlane = new PlanarObject(content.Load<Texture2D>("player_body"), planeEffect);
            width = playerPlane.Width;
            length = playerPlane.Length;
            player_body = new EmptyObject();
            player_body.addChild(playerPlane);

            playerPlane = new PlanarObject(content.Load<Texture2D>("player_propeller2"), planeEffect);
            // The propeller plane is centered in X on its pivot with one Z edge at the pivot, and
            // the pivot sits at mid-width of the body.
            playerPlane.Position = new Vector3(-playerPlane.Width/2, 0, -playerPlane.Length);
            player_propeller = new EmptyObject();
            player_propeller.addChild(playerPlane);
            player_propeller.Position = new Vector3(width / 2, 0, 0);

            playerPlane = new PlanarObject(content.Load<Texture2D>("player_clock"), planeEffect);
            // The clock plane lies on the negative X side of its pivot, which sits at mid-length
            // of the body.
            playerPlane.Position = new Vector3(-playerPlane.Width, 0, -playerPlane.Length / 2);
            player_clock = new EmptyObject();
            player_clock.addChild(playerPlane);
            player_clock.Position = new Vector3(0, 0, length / 2);

            player_control = new EmptyObject();
            player_control.addChild(player_clock);
            player_control.addChild(player_body);
            player_control.addChild(player_propeller);
            player_control.Position = new Vector3(-width, 0, -length/2);

            spinningPos = 0;

            addChild(player_control);
            laser_sound = content.Load<SoundEffect>("laser_sound");
        }

        public void Update(GameTime gameTime)
        {
            KeyboardState keystate = Keyboard.GetState();

            // spinningPos wraps from 0 to 1 each second; the propeller turns three times and the
            // clock once per wrap.
            spinningPos += (float)gameTime.ElapsedGameTime.TotalSeconds / SPINNING_CYCLE;

            if (spinningPos >= 1)
                spinningPos = 0;

            if (this.state == PlayerState.Invisible)
            {
                // While invulnerable, flick climbs 4 per second and jumps from 1 to -1, so alpha
                // dips to 0 and back every 0.5 s; after 2 s the state returns to Normal.
                flick += (float)gameTime.ElapsedGameTime.TotalSeconds / FLICK_CYCLE;
                invisible += (float)gameTime.ElapsedGameTime.TotalSeconds / INVISIBLE_TIME;
                if (flick >= 1)
                    flick = -1;
                if (invisible > 1)
                    this.state = PlayerState.Normal;
            }
            else
            {
                // In Normal state flick climbs to 1 and stays there, so a ship caught mid-blink
                // fades back to opaque.
                if (flick < 1)
                    flick += (float)gameTime.ElapsedGameTime.TotalSeconds / FLICK_CYCLE;
                if (flick > 1)
                    flick = 1;
            }

            player_propeller.Rotation = new Vector3(0, 0, MathHelper.TwoPi * spinningPos * 3);
            player_clock.Rotation = new Vector3(MathHelper.TwoPi * spinningPos, 0, 0);
            if (keystate.IsKeyDown(Keys.W))
            {
                // Speed grows with the bank: at rotateAmount 0 the ship moves 2 units per frame,
                // and at 1 (or -1 while holding S) it moves 14.
                this.Position -= Vector3.UnitZ * (2 + rotateAmount * 12);
                rotateAmount += ROTATE_SPEED;
            }
            else if (keystate.IsKeyDown(Keys.S))
            {
                this.Position += Vector3.UnitZ * (2 - rotateAmount * 12);
                rotateAmount -= ROTATE_SPEED;
            }
            else if (rotateAmount > -ROTATE_SPEED && rotateAmount < ROTATE_SPEED)
                rotateAmount = 0;
            else if (rotateAmount < 0)
                rotateAmount += ROTATE_SPEED;
            else if (rotateAmount > 0)
                rotateAmount -= ROTATE_SPEED;

            // Holding Space requests a shot every frame, and the weapon's own timer sets the
            // actual fire rate.
            if (keystate.IsKeyDown(Keys.Space))
            {
                ShootBullet();
            }
       
            // Z is kept within 0..500, while X is not limited here.
            if (this.Position.Z < 0)
                this.Position = new Vector3(this.Position.X, this.Position.Y, 0);
            if (this.Position.Z > 500)
                this.Position = new Vector3(this.Position.X, this.Position.Y, 500);

            if (rotateAmount < -1)
                rotateAmount = -1;
            else if (rotateAmount > 1)
                rotateAmount = 1;
            // The bank tilts the ship about Y by up to π/9, which is 20 degrees, either way.
            this.Rotation = new Vector3(0, MathHelper.Pi / 9 * rotateAmount, 0);
            
            foreach (BulletEntity bullet in shootedBullet)
            {
                bullet.Update(gameTime);
            }
            weapon.Update(gameTime);
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            planeEffect.Alpha = Math.Abs(this.flick);

            return base.Draw(gameTime, device, world, camera);
        }

        public void ShootBullet()
        {
            List<BulletEntity> bullets = weapon.Shoot(Position);
            foreach (BulletEntity bullet in bullets)
            {
                shootedBullet.Add(bullet);
                bulletControl.addChild(bullet);
                laser_sound.Play(0.1f, 0, 0);
            }
            // Clears the list the weapon returned; BasicGun builds a new list on each call.
            bullets.Clear();
        }

        public void DestroyBullet(BulletEntity bullet)
        {
            // Removes the bullet from both collections; calling this while iterating ShootedBullet
            // throws InvalidOperationException, so callers must remove bullets after the loop.
            shootedBullet.Remove(bullet);
            bulletControl.removeChild(bullet);
        }

        public bool GetDamage(int damage)
        {
            // Hits during the invulnerable state are ignored and return false.
            if(state == PlayerState.Normal)
            {
                this.health = this.health - damage;
                this.state = PlayerState.Invisible;
                this.flick = -1f;
                this.invisible = 0f;
                // onDieEvent is raised on every accepted hit, and health is not compared with zero
                // here.
                if(onDieEvent!=null)
                    onDieEvent(this, new EventArgs());

                return true;
            }
            else
                return false;
        }

    }

}
