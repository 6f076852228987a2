// Stand-in for NGUI 2: UIPanel, the node that NGUI draws widgets under (nothing to draw here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
