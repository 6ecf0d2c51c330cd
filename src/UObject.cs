using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    /// <summary>
    /// Scene-graph node: a position, rotation and scale, and the children drawn under its
    /// transform.
    /// </summary>
    public class UObject
    {
        protected Vector3 position;
        /// <summary>
        /// Angles in radians about X, Y and Z.
        /// </summary>
        protected Vector3 rotation;
        protected Vector3 scale;
        protected Matrix transformMatrix;
        private List<UObject> children;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        public Vector3 Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        public List<UObject> Children
        {
            get { return children; }
        }

        public UObject()
        {
            position = Vector3.Zero;
            rotation = Vector3.Zero;
            scale = Vector3.One;
            transformMatrix = Matrix.Identity;
            children = new List<UObject>();
        }

        /// <summary>
        /// Copies position, rotation and scale; the copy starts with no children.
        /// </summary>
        public UObject(UObject obj)
            : this()
        {
            position = obj.position;
            rotation = obj.rotation;
            scale = obj.scale;
        }

        /// <summary>
        /// Appends the child without checking for duplicates.
        /// </summary>
        public void addChild(UObject child)
        {
            children.Add(child);
        }

        public void removeChild(UObject child)
        {
            children.Remove(child);
        }

        /// <summary>
        /// Scale, then rotation (yaw Y, pitch X, roll Z), then translation.
        /// </summary>
        public Matrix updateMatrix()
        {
            transformMatrix = Matrix.CreateScale(scale)
                * Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z)
                * Matrix.CreateTranslation(position);
            return transformMatrix;
        }

        /// <summary>
        /// Draws each child with this node's transform applied under the parent's world.
        /// </summary>
        public virtual bool Draw(GameTime gameTime, GraphicsDevice device, Matrix world, Camera camera)
        {
            Matrix childWorld = updateMatrix() * world;
            foreach (UObject child in children)
            {
                child.Draw(gameTime, device, childWorld, camera);
            }
            return true;
        }
    }
}
