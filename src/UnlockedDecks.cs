/*
 * Tracks which deck purchase slots are unlocked, stored in ObscuredPrefs as one byte per slot, and
 * keeps a clamped count whose changes are reported through countChanged.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnlockedDecks
{
    private bool[] unlocks { get; set; }

    private int m_count;
    public int count
    {
        get
        {
            return m_count;
        }
        set
        {
            if (m_count == value)
                return;
            // Clamped to between 0 and the slot count.
            m_count = Mathf.Clamp(value, 0, unlocks.Length);

            countChanged?.Invoke(value);
        }
    }

    public Action<int> countChanged { get; set; }

    public UnlockedDecks()
    {
        unlocks = new bool[NumberedDecksManager.MaxDecksUnlockedPurchases];
        var unlocksAsBytes = ObscuredPrefs.GetByteArray("com.zalmevel.flipflopsolitaire.200decksunlocked");
        int count = 0;
        for (int i = 0; i < NumberedDecksManager.MaxDecksUnlockedPurchases; i++)
        {
            // Stored bytes past the slot count are ignored, and missing ones count as locked.
            unlocks[i] = i < unlocksAsBytes.Length ? System.Convert.ToBoolean(unlocksAsBytes[i]) : false;
            if(unlocks[i])
                count++;
        }
        // Goes through the setter, which returns early when the loaded count is 0.
        this.count = count;
    }

    /// <summary>
    /// Returns the lowest locked slot's id, made of the save key followed by the index and
    /// lower-cased.
    /// </summary>
    public bool TryGetNextAvailableDeckPurchase(out string nextPurchaseId)
    {
        if(count < unlocks.Length)
        {
            for(int i = 0; i < unlocks.Length; i++)
            {
                if(!unlocks[i])
                {
                    nextPurchaseId = "com.zalmevel.flipflopsolitaire.200decksunlocked" + i;
                    nextPurchaseId = nextPurchaseId.ToLower();
                    return true;
                }
            }
        }
        nextPurchaseId = String.Empty;
        return false;
    }

    /// <summary>
    /// Saves before incrementing count, so the stored array already holds the new slot when
    /// countChanged fires; a slot that is already unlocked changes nothing.
    /// </summary>
    public void Unlock(int index) 
    {
        if (!unlocks[index])
        {
            unlocks[index] = true;
            Save();
            count++;
        }
    }

    void Save()
    {
        var unlocksAsBytes = new byte[unlocks.Length];
        for (var i = 0; i < unlocks.Length; ++i)
            unlocksAsBytes[i] = System.Convert.ToByte(unlocks[i]);
        ObscuredPrefs.SetByteArray("com.zalmevel.flipflopsolitaire.200decksunlocked", unlocksAsBytes);
        ObscuredPrefs.Save();
    }
}
