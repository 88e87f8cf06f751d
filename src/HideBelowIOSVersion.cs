using UnityEngine;

public class HideBelowIOSVersion : MonoBehaviour
{

    public int majorV = 10, minorV = 3;

    // Use this for initialization
    void Start()
    {
    }

}
