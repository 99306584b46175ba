using UnityEngine;
using UnityEngine.UI;

public class SceneViewerInst : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Adds a SceneViewer to this GameObject once, when this component starts.
        gameObject.AddComponent<SceneViewer>();
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
