/*
 * Loads a scene by name, either passed in directly or stored first with SetTargetScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {
    private string targetScene;

    public void SetTargetScene(string newScene) {
        targetScene = newScene;
    }

    public void LoadTargetScene() {
        // Nothing loads until a name has been stored.
        if (!string.IsNullOrEmpty(targetScene)) {
            SceneManager.LoadScene(targetScene);
        }
    }

    public void LoadScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }
}
