// Stand-in for NGUI 2: UIDragScrollView, marks an object that drags its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
