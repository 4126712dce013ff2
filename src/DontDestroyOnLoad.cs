/*
 * Keeps the object it sits on alive across scene loads, from its first Start onward.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
