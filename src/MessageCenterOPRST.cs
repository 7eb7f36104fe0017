/*
 * Keeps a table of fixed dashboard texts keyed by message kind, filled in Start.
 * BroadCastMessage_OPRST adds the matching text plus a caller-supplied suffix to the shared
 * message board. It then sends an OnMessageRecieved call with a MessagePacket to every component
 * under this object's parent. A message kind with no table entry is still broadcast but adds
 * nothing to the board.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageCenterOPRST : MonoBehaviour {

	/// <summary>
	/// Only some IDs get a dashboard text. MSG_LAUNCH_ROCKET, MSG_INDIVIDUAL_MSG, MSG_LIFT_GREEN
	/// and MSG_LIFT_RED are never added in Start, so they only reach the broadcast.
	/// </summary>
	public enum MessageID {
		MSG_DELIVER_CHARGE,
		MSG_LAUNCH_ROCKET,
		MSG_PICKED_UP_CRYSTAL,
		MSG_PICKED_UP_FUEL,
		MSG_INDIVIDUAL_MSG,
		MSG_LIFT_GREEN,
		MSG_LIFT_RED,
		MSG_ZONE_UNLOCKED,
		MSG_FUEL_DELIVERED,
		MSG_CRYSTAL_DELIVERED,	
		MSG_FUEL_BOSS,
		MSG_CRYSTAL_WIZARD,
		MSG_CHARGE_MASTER,
		MSG_MISSION_COMPLETED,
	}
	
	/**
	 * Messages for Operation Reset Challenge
	 */
	public  Dictionary<MessageID,string> 			DashBoardMessages = new Dictionary<MessageID,string>();
	/**
	 * Individual Messages.
	 */
	public List<string>			IndividualMessages;

	bool[]       showMessage;

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this filling must run once per instance. A
	/// broadcast sent before Start finds no entries and adds nothing to the board.
	/// </summary>
	void Start () {
		DashBoardMessages.Add(MessageID.MSG_DELIVER_CHARGE,				"Picked Up the Charge Cube");
		DashBoardMessages.Add(MessageID.MSG_PICKED_UP_FUEL,				"Picked Up the Fuel Barrel");
		DashBoardMessages.Add(MessageID.MSG_PICKED_UP_CRYSTAL, 			"Picked Up Unobtainium Samples");
		// Texts that take a suffix end in a space or colon-space because Content is appended
		// directly, e.g. "Fuel Delivered! Number of Fuel Barrels Delivered: " + "3".
		DashBoardMessages.Add(MessageID.MSG_ZONE_UNLOCKED,				"Good Job! You have Unlocked ");
		DashBoardMessages.Add(MessageID.MSG_FUEL_DELIVERED,				"Fuel Delivered! Number of Fuel Barrels Delivered: ");
		DashBoardMessages.Add(MessageID.MSG_CRYSTAL_DELIVERED,		    "Crystal Delivered! Number of Crystals Delivered: ");
		DashBoardMessages.Add(MessageID.MSG_CRYSTAL_WIZARD,			    "Delivered All the Unobtainium Samples! You are a Crystal Wizard!");
		DashBoardMessages.Add(MessageID.MSG_FUEL_BOSS,				    "Delivered All the Fuel barrels! You are a Fuel Boss!");
		DashBoardMessages.Add(MessageID.MSG_CHARGE_MASTER,			    "Delivered All the Charge Cubes! You are a Charge Master!");
		DashBoardMessages.Add(MessageID.MSG_MISSION_COMPLETED,			"Congratulation! Operation Reset Mission Completed!!");
	}

	void Update () {}

	public void BroadCastMessage_OPRST(MessageID MessageType, string Content)
	{
		string BoardMessage = string.Empty;
		if(DashBoardMessages.TryGetValue(MessageType, out BoardMessage))
		{
			OperationResetGlobalVars._MessageBoard.Add(BoardMessage + Content);
		}
		// The broadcast starts at the parent, so it reaches the parent, its descendants and this
		// object's siblings. DontRequireReceiver means no error when none of them handles
		// OnMessageRecieved.
		transform.parent.gameObject.BroadcastMessage("OnMessageRecieved", new MessagePacket(MessageType, Content), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Carries the message kind and the raw Content, not the combined board text.
	/// </summary>
	public class MessagePacket
	{
		public MessageID MessageType;
		public string Content;

		public MessagePacket(MessageID messageType, string content)
		{
			MessageType = messageType;
			Content = content;
		}
	}
}
