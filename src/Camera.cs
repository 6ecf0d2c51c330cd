using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Linq;

namespace Outer
{
    /// <summary>
    /// A camera is the position and point of view of a scene.
    /// </summary>
    /// <remarks>
    /// A camera can be a position and view for a complete 3D world, a reflection,
    /// a light projection, or a surface projection.
    /// </remarks>
    public abstract class Camera : UObject
    {

        /// <summary>
        /// Contains the point where the camera is looking at.
        /// </summary>
        protected Vector3 target;

        /// <summary>
        /// Contains a vector that specifies the camera's up vector.
        /// </summary>
        protected Vector3 upVector;

        /// <summary>
        /// The view matrix of the camera.
        /// </summary>
        protected Matrix view;

        /// <summary>
        /// The projection matrix of the camera.
        /// </summary>
        protected Matrix projection;

        /// <summary>
        /// Target and UpVector only take effect in the view matrix on the next Update.
        /// </summary>
        public Vector3 Target
        {
            get { return target; }
            set { target = value; }
        }
        public Vector3 UpVector
        {
            get { return upVector; }
            set { upVector = value; }
        } 

        public Matrix View
        {
            get { return view; }
        }   
        
        public Matrix Projection
        {
            get { return projection; }
        }

        /// <summary>
        /// Constructors which initializes the Camera object with default values.
        /// </summary>
        public Camera()
        {
            target = Vector3.Zero;
            upVector = Vector3.UnitY;

            // Both matrices stay all zero until Init or Update runs.
            projection = new Matrix();
            view = new Matrix();
        }



        /// <summary>
        /// Initializes the Camera object with the specified values.
        /// </summary>
        /// <param name="position">Specifies the position of the camera.</param>
        /// <param name="target">Specifies the point where the camera is looking at.</param>
        /// <param name="upVector">Specifies a vector that indicates the camera's up direction.</param>
        protected void Init(Vector3 position, Vector3 target, Vector3 upVector)
        {
            this.position = position;
            this.target = target;
            this.upVector=upVector;
        }



        /// <summary>
        /// Rebuilds the matrices from the current values, so position changes made after this call
        /// show next frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            InternalUpdate();
        }


        /// <summary>
        /// Updates the view and projection matrices of the camera.
        /// </summary>
        protected virtual void InternalUpdate()
        {
           
            // Calculate the view matrix from the current position and orientation
            view = Matrix.CreateLookAt(position, target, upVector);
        }

    }
}
