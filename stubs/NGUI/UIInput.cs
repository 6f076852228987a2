// Stand-in for NGUI 2: UIInput, a text field with the game's submit callback.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnObjSubmit(GameObject go, string text);

	public OnObjSubmit onObjSubmit;
}
