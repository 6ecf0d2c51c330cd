/*
 * A camera with a perspective projection. The constructor sets defaults, and Init stores the
 * position, target, up vector and lens values, then rebuilds the view and projection matrices at
 * once. The property setters only store values, so changes take effect on the next Camera.Update,
 * which calls the InternalUpdate override below. BoxScreen calls Update every frame, so both
 * matrices follow any change to the position or the lens.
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
    /// A camera with perpective projection.
    /// </summary>
    public class PerspectiveCamera : Camera
    {
        private float aspectRatio;
        private float fieldOfView;
        private float farPlane;
        private float nearPlane;

        public float AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }
        public float FieldOfView
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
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
        /// Defaults: aspect 1, a field of view of π/2 (90 degrees), near 0 and far 1000; the
        /// projection is not built until Init or Update runs.
        /// </summary>
        public PerspectiveCamera()
            : base()
        {
            aspectRatio = 1;
            fieldOfView = MathHelper.Pi/2;
            nearPlane = 0;
            farPlane = 1000;
        }


        /// <summary>
        /// Initializes the PerspectiveCamera object with specified values.
        /// </summary>
        public void Init(Vector3 position,
            Vector3 target, Vector3 upVector,
            float fieldOfView, float aspectRatio,
            float nearPlane, float farPlane)
        {
            // The base Init has to run first, since InternalUpdate reads the position, target and
            // up vector that it sets.
            Init(position, target, upVector);
            this.fieldOfView = fieldOfView;
            this.aspectRatio = aspectRatio;
            this.nearPlane = nearPlane;
            this.farPlane = farPlane;
            //Update the view and projection matrices.
            InternalUpdate();
        }

        /// <summary>
        /// Updates the view and projection matrices of the camera.
        /// </summary>
        protected override void InternalUpdate()
        {
            base.InternalUpdate();
            // CreatePerspectiveFieldOfView needs a field of view between 0 and π, and a near plane
            // above 0 and below the far plane; BoxScreen passes 90 degrees, 400/240, 1 and 5000.
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlane, farPlane);
        }

    }
}
