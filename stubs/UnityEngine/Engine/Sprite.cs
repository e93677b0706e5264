// Stands in for UnityEngine.Sprite: a blank placeholder picture with a name (there is no renderer); Sprite.Create(name) makes one.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }
}
