using UnityEngine;
using UnityEngine.SceneManagement;

public class ThirdLevelTrigger : MonoBehaviour
{
    public string TriggerOnBrinningGameObjectName = "BringChair";
    public string SceneToLoad = "pre Location3";

    void OnTriggerEnter(Collider collision)
    {
        // Matching is by the exact object name, so a renamed or cloned object does not count.
        if (collision.gameObject.name == TriggerOnBrinningGameObjectName)
        {
            SceneManager.LoadScene(SceneToLoad);
        }
    }
}
