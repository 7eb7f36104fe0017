/*
 * A charge pickup for one zone. At Start it deletes itself if that zone's charge was already
 * collected. A robot touching it while not yet charged marks the charge collected, shows the
 * charge instructions and removes the pickup.
 */
using UnityEngine;

public class Item_Charge : RobotCollisionBehaviour {

    public int zone;

    void Start()
    {
        if (OperationResetGameLogic.CheckChargeCollected(zone))
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider c)
    {
		if (IsRobotCollision(c.collider) && !OperationResetGameLogic.IsCharged)
        {
            OperationResetGameLogic.SetChargeCubeCollected(zone);
            FindObjectOfType<OperationResetGameLogic>().DisplayChargeItemInstructions();
            Destroy(this.gameObject);
        }
    }
}
