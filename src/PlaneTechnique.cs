/*
 * Names the shader techniques a plane effect can be drawn with.
 */
namespace Outer
{
    public enum PlaneTechnique
    {
        TexturedNoShading,
        FogTextureUp
    }
}
