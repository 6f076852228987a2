/*
 * An empty MonoBehaviour component with no fields and an empty constructor.
 */
using UnityEngine;

public class IAPDelegate : MonoBehaviour
{
    public IAPDelegate()
	{
		
	}
}
