// Stand-in for Unity scene pieces: Camera, SpriteRenderer, Social, SceneManagement and Serialization namespaces.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // Unity's Camera.main: the first enabled camera of an active object tagged MainCamera (here: so named).
        public static Camera main => Resources.FindObjectsOfTypeAll<Camera>().FirstOrDefault(c => c.enabled
            && !c.gameObject.IsTemplate && c.gameObject.activeInHierarchy && (c.name == "Main Camera" || c.name == "MainCamera"));

        public float aspect => (float)Screen.width / Screen.height;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    // No Game Center or Play Games sign-in in the stand-in: never authenticated.
    public class LocalUser
    {
        public bool authenticated => false;
    }
}

namespace UnityEngine.SceneManagement
{
    // src imports this namespace but calls none of its members.
    public static class SceneManager { }
}

namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
