/*
 * Hands each dragon that announces "start" the front transform of the list as its attack target.
 * That transform is then removed, so each later dragon gets the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonAttackAssigner : MonoBehaviour {
	public List<Transform> transforms = new List<Transform>();

	// Use this for initialization
	void Start () {
		Messenger.instance.Subscribe("dragon", OnDragonMessage);
	}

	void OnDragonMessage(Message message){
		if(message.message == "start"){
			Dragon dragon = message.sender as Dragon;
			if(dragon){
				dragon.attackTarget = transforms[0];
				transforms.RemoveAt(0);
			}
		}
	}
	void OnDestroy()
	{
		if (Messenger.instance)
			Messenger.instance.Unsubscribe("dragon", OnDragonMessage);
	}
}
