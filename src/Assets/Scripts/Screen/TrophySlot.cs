/*
 * Holds the index that TrophyPanel assigns to each trophy slot.
 */
using UnityEngine;

public class TrophySlot : MonoBehaviour {
    public int slotId;
}
