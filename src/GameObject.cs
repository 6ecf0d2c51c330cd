namespace Outer.GameObject
{
    /// <summary>
    /// Base of the stage's moving things: player, bullets, particles, enemies and scroll layers.
    /// </summary>
    public class GameObject : UObject
    {
        public GameObject()
        {
        }

        public GameObject(GameObject obj)
            : base(obj)
        {
        }
    }
}
