/*
 * Offers a static review request that returns early unless running as an iPhone player.
 */
using UnityEngine;

public class SKReviewIOS
{

    public static void requestReview()
    {
        // On every other platform the method returns here, and on iPhone nothing further runs
        // either.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
            return;
    }
}
