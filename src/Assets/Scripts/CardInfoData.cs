/*
 * Asset holding a card id and a reward video type string.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(fileName = "CurrentCard", menuName = "Data/CurrentCard")]
public class CardInfoData : ScriptableObject
{
	public int cardId;
	public string rewardVideoType;
}
