/*
 * Reloads the scene at build index 0 on request. In the editor it outlines in magenta the
 * rectangle from (-13,-11) to (13,11), the same bounds RoomManagerScript's constants use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapManagerScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    public void RestartScene()
    {
        SceneManager.LoadScene(0);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(new Vector3(-13, 11, 0), new Vector3(-13, -11, 0));
        Gizmos.DrawLine(new Vector3(-13, -11, 0), new Vector3(13, -11, 0));
        Gizmos.DrawLine(new Vector3(13, -11, 0), new Vector3(13, 11, 0));
        Gizmos.DrawLine(new Vector3(13, 11, 0), new Vector3(-13, 11, 0));
    }

}
