// Stand-in for NGUI 2: UIButtonMessage, sends a message to a target when the button is clicked.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled) Send();
	}

	/// <summary>
	/// functionName(this button's GameObject) to the target, or to this object when there is no target.
	/// </summary>
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
