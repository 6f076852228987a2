// Stand-in for iTween: iTweenPath, a component holding the nodes of a named route.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
}
