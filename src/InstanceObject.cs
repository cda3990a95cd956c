/*
 * Keeps the first instance alive across scene loads. In Awake, any later copy destroys its own
 * GameObject, so a reloaded scene does not duplicate it.
 */
using UnityEngine;

public class InstanceObject : MonoBehaviour
{
    public static InstanceObject Instance;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
