// Stand-in for the Unity engine's scene loading, with no scene files.
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    static Scene active;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(int sceneBuildIndex)
    {
        // Objects go at once here; Unity finishes loading the next frame.
        foreach (var root in GameObject.scene.Where(g => !g.transform.parent).ToList())
        {
            Object.Destroy(root);
        }
        Engine.invokes.Clear();
        Engine.touching.Clear();
        active = new Scene { buildIndex = sceneBuildIndex };
    }
}
