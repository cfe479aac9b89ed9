/*
 * Loads the pre Location2 scene when an object named exactly TriggerOnBrinningGameObjectName, Box
 * by default, enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecondLevelTrigger : MonoBehaviour
{
    public string TriggerOnBrinningGameObjectName = "Box";


    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.name == TriggerOnBrinningGameObjectName)
        {
            SceneManager.LoadScene("pre Location2");
            Debug.Log("ads");
        }
    }
}
