/*
 * Abstract drawable base in the UObject tree; both constructors simply defer to UObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Outer
{
    public abstract class UMesh : UObject
    {
        public UMesh()
        {

        }

        public UMesh(UMesh mesh)
            : base(mesh)
        {

        }
    }
}
