/*
 * Carries a required sender and an optional text tag between Messenger subscribers; a null sender
 * throws ArgumentNullException.
 */
using System;

public class Message
{
	public object sender;
	public string message;
	
	public Message(object sender, string message = null)
	{
		if (sender == null)
		{
			throw new ArgumentNullException("sender");
		}
		this.sender = sender;
		this.message = message;
	}
}
