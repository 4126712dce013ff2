/*
 * Ends the shop break. It starts the next wave countdown and clears InBrake before CheckResume, so
 * time can run again.
 */
using UnityEngine;

public class ExitBrakeBtn : MonoBehaviour
{
    
    public void ExitBrake()
    {
        Debug.Log("exitbrake");
        WaveController.instance.StartWaveCountDown();
        GameController.instance.InBrake = false;
        GameController.CheckResume();
    }
}
