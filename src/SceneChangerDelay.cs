/*
 * Start runs as a coroutine: it waits DelayTime seconds of scaled time and then loads TargetScene
 * by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneChangerDelay : MonoBehaviour
{
    public string TargetScene;
    public float DelayTime;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(DelayTime);
        SceneManager.LoadScene(TargetScene);
    }
}
