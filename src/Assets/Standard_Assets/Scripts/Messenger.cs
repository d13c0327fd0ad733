/*
 * Delivers messages by string key: subscribers register callbacks under a key, and publishing
 * invokes every callback registered for that key in registration order. The static instance points
 * to the most recently awakened component until it is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class Messenger : MonoBehaviour {

	public static Messenger instance;

	private readonly Dictionary<string, List<Action<Message>>> _messages = new Dictionary<string, List<Action<Message>>>();

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		instance = null;
	}

	public void Subscribe(string key, Action<Message> deliveryAction) {
		if (deliveryAction == null) {
			throw new ArgumentException("deliveryAction is null");
		}

		List<Action<Message>> actions;
		if (!_messages.TryGetValue(key, out actions)) {
			_messages[key] = actions = new List<Action<Message>>();
		}
		// Duplicates are not rejected, so a callback added twice runs twice per publish.
		actions.Add(deliveryAction);
	}

	public void Unsubscribe(string key, Action<Message> deliveryAction) {
		if (deliveryAction == null) {
			throw new ArgumentException("deliveryAction is null");
		}

		List<Action<Message>> actions;
		if (_messages.TryGetValue(key, out actions)) {
			if (actions.Count > 0) {
				try {
					actions.Remove(deliveryAction);
				} catch (Exception) {}
			}
		}
	}

	public void Publish(string key, Message message) {
		List<Action<Message>> actions;
		if (_messages.TryGetValue(key, out actions)) {
			if (actions.Count > 0) {
				// Copying the list lets a callback subscribe or unsubscribe during delivery
				// without disturbing this loop; such changes apply from the next publish.
				actions = new List<Action<Message>>(actions);
				for (int i = 0; i < actions.Count; i++) {
					actions[i](message);
				}
			}
		}
	}

}
