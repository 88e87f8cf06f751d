/*
 * Checks lazily whether the device model matches any line of a text asset list, ignoring case, and
 * caches the answer for all later isRounded calls through a static instance.
 */
using UnityEngine;

public class NoodleRoundedCorners : MonoBehaviour
{

    public TextAsset phoneList;

    public static NoodleRoundedCorners instance;

    bool wasSet;

    bool rounded;

    void Awake()
    {
        instance = this;
    }

    public bool isRounded()
    {
        if (!wasSet)
        {
            string[] phones = phoneList.text.Split('\n');

            foreach (string str in phones)
            {
                if (str.ToLower() == SystemInfo.deviceModel.ToLower())
                {
                    rounded = true;
                }
            }
        }

        wasSet = true;
        return rounded;
    }
}
