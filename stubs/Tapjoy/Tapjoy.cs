// Stand-in for the Tapjoy Unity runtime that the two Tapjoy files of src plug into: it keeps the
// scene hooks they install and does nothing else (no offers are shown here).
namespace TapjoyUnity
{
    public delegate TResult TapjoyFunc<TResult>();
    public delegate TResult TapjoyFunc<T, TResult>(T arg);

    public class TapjoyRuntimeCallbacks
    {
        public virtual string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly object scene;
        public readonly bool isValid;
        public readonly int buildIndex;
        public readonly string name;
        public readonly string path;

        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.scene = scene;
            this.isValid = isValid;
            this.buildIndex = buildIndex;
            this.name = name;
            this.path = path;
        }
    }
}

namespace TapjoyUnity.Internal
{
    using TapjoyUnity.Internal.UnityCompat;

    public static class ApiBindingAndroid
    {
        public static bool Installed { get; private set; }

        public static void Install()
        {
            Installed = true;
        }
    }

    public static class UnityDependency
    {
        public static TapjoyFunc<int> sceneCount;
        public static TapjoyFunc<SceneCompat> GetActiveScene;
        public static TapjoyFunc<int, SceneCompat> GetSceneAt;
        public static TapjoyFunc<object, string> ToJson;
        public static SceneCompat ActiveScene { get; private set; }

        public static void OnActiveSceneChanged(SceneCompat previous, SceneCompat current) { ActiveScene = current; }
        public static void OnSceneLoaded(SceneCompat scene, int mode) { }
        public static void OnSceneUnloaded(SceneCompat scene) { }
    }
}
