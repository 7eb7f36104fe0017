using UnityEngine;

public class Fuel_Item : MonoBehaviour 
{
	public int FuelIndex;

	// Use this for initialization
	void Start ()
	{
		// Removes fuel that was already delivered in an earlier visit.
		if(OperationResetGameLogic.CheckFuelCollected (FuelIndex))
			Destroy(this.gameObject);
	}
}
