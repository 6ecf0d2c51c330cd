/*
 * One pooled particle. Init revives it at a position with a per-frame velocity and a lifespan in
 * milliseconds. Update moves and spins it until that lifespan passes, and Draw fades it out and
 * skips it once it is dead.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Outer
{
    public class Particle : GameObject.GameObject
    {
        const float SPIN_CYCLE = 2000;
        PlanarObject planar;
        /// <summary>
        /// Each particle has its own effect, so its alpha can differ from the others.
        /// </summary>
        PlaneEffect effect;
        public bool isAlive;
        public double livedTime;
        public double lifespan;

        public Vector3 velocity;

        public float alpha;

        public Particle(ContentManager content, Texture2D texture)
        {
            effect = new PlaneEffect(content);
            planar = new PlanarObject(texture, effect);
            isAlive = false;
            planar.Position = new Vector3(-texture.Width / 2, 0, -texture.Height/2);
            addChild(planar);
         }

        public void Init(Vector3 position, Vector3 velocity,double lifespan)
        {
            this.lifespan = lifespan;
            this.position = position;
            this.velocity = velocity;

            livedTime = 0;
            isAlive = true;
        }

        public void Update(GameTime gameTime)
        {
            Position += velocity;
            // Spin rate scales with speed: at speed 1 the particle turns once per SPIN_CYCLE,
            // which is 2000 ms of lived time.
            Rotation = new Vector3(0, (float)(Math.PI * 2 * livedTime / SPIN_CYCLE * velocity.Length()), 0);
            livedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

            if(livedTime > lifespan)
            {
                isAlive = false;
            }
        }

        public override bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            if (!isAlive)
                return false;
            // Alpha falls linearly from 1 to 0; with a lifespan of 1000 and a livedTime of 250 it
            // is 0.75.
            effect.Alpha = 1- (float)(livedTime / lifespan); 
            return base.Draw(gameTime, device, world, camera);
        }
    }
}
