/*
 * Holds one flag, which child boost pads set during a flight.
 */
using UnityEngine;

public class BoostSlowPadControl : MonoBehaviour {

    public bool IsFying = false;
}
