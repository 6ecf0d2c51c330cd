/*
 * A camera with a parallel projection of a width by height view volume between the near and far
 * planes. Init stores every value and then calls InternalUpdate, so both matrices are valid at
 * once. The property setters do not rebuild anything, so a change only takes effect on the next
 * Camera.Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Outer
{
    /// <summary>
    /// A Orthographic camera with parallel projection.
    /// </summary>
    public class OrthographicCamera : Camera
    {
        /// <summary>
        /// Width and height of the view volume in view-space units, centred on the view axis.
        /// </summary>
        private float width;
        private float height;
        private float farPlane;
        private float nearPlane;

        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        public float Height
        {
            get { return height; }
            set { height = value; }
        }
        public float FarPlane
        {
            get { return farPlane; }
            set { farPlane = value; }
        }
        public float NearPlane
        {
            get { return nearPlane; }
            set { nearPlane = value; }
        }

        /// <summary>
        /// Initializes the OrthographicCamera object with specified values.
        /// </summary>
        public void Init(Vector3 position, Vector3 target, Vector3 upVector,
            float width, float height, float nearPlane, float farPlane)
        {
            // The base Init must set the position, target and up vector before InternalUpdate
            // reads them.
            Init(position, target, upVector);
            this.nearPlane = nearPlane;
            this.farPlane = farPlane;
            this.width = width;
            this.height = height;
            InternalUpdate();

        }

        /// <summary>
        /// The base builds the view matrix first; for example a width of 800 and a height of 480
        /// give a view that spans x −400..400 and y −240..240.
        /// </summary>
        protected override void InternalUpdate()
        {
            base.InternalUpdate();
            projection = Matrix.CreateOrthographic(width, height, nearPlane, farPlane);
        }

    }
}
