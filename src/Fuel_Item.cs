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

	// Sent by HoldObject when the gripper takes this barrel.
	void OnGrabbed()
	{
		FindObjectOfType<OperationResetGameLogic>().DisplayFuelItemInstructions();
		FindObjectOfType<MessageCenterOPRST>().BroadCastMessage_OPRST(MessageCenterOPRST.MessageID.MSG_PICKED_UP_FUEL, "");
	}
}
