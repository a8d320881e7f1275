/*
 * Groups LCFireMsg items under one name, with status, elapsed-time and reliability fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class LCFireQueue  {
	public string queueName;
	public LCFireMsgQueueStatus status;
	public float timeSpent;
	public bool isReliable;
	public bool forceProcessAllMsgs;

	public List<LCFireMsg> msgs = new List<LCFireMsg>();

	public const float timePerMsg = 10;

	public LCFireQueue(string qName) {
		queueName = qName;
	}

}
