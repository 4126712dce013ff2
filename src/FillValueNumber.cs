/*
 * Shows an Image's fill as a whole percentage in this object's Text each frame; a fill of 0.456
 * becomes 45.6 and displays as 46.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillValueNumber : MonoBehaviour
{
    public Image TargetImage;

    private void Update()
    {
        // Normalize fillAmount to 0-100 
        float NormalizedFill = TargetImage.fillAmount * 100;
        // Format normalized value 
        gameObject.GetComponent<Text>().text = NormalizedFill.ToString("F0");
    }
}
