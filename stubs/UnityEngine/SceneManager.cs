// Stand-in for Unity's SceneManager, part of the Unity engine's stand-in
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Every scene object goes, and Engine.scene0 builds the scene again
    public static void LoadScene(int sceneBuildIndex)
    {
        // Immediate; Unity loads on the next frame.
        Engine.objects.Clear();
        Engine.coroutines.Clear();
        Engine.scene0();
    }
}
