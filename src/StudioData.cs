/*
 * Groups one studio's recording sign, on-air props and decaying parts for the game manager.
 */
using TMPro;
using UnityEngine;

public class StudioData : MonoBehaviour
{
    public TextMeshProUGUI recordingSign;
    public StudioObject[] sObjects;
    public PartData[] parts;
}
