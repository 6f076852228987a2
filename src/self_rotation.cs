/*
 * Moves a dragon with the mouse and controls a follow camera. A left click raycasts from this
 * camera and sets a target, and the dragon then turns and walks toward it at 0.8 units per second.
 * The camera tracks the dragon's x and keeps its z distance behind the dragon between
 * m_min_distance and m_max_distance. Dragging with the right button zooms the camera. LateUpdate
 * eases the camera back inside the limits after a zoom. Update's two platform branches run the
 * same steps.
 */
using UnityEngine;
public class self_rotation : MonoBehaviour {

    public Transform m_dragon;
    private Ray m_ray;
    private RaycastHit m_hit;
    private Vector3 m_hit_pos;
    private Vector3 m_look_pos;
    /// <summary>
    /// Compared against the squared XZ distance from UserDistance, so the dragon stops within about
    /// 0.1 units of the target.
    /// </summary>
    private float closeDistance = 0.01f;
    private Camera m_dragon_camera;
    private Transform m_trans;
    private float m_camera_z;
    /// <summary>
    /// The z gap between camera and dragon is held between these two values while walking.
    /// </summary>
    private float m_min_distance = 0.8f;
    private float m_max_distance = 2.5f;
    private bool m_need_run;
    private Vector3 m_last_dragon_pos = Vector3.zero;
    private Vector2 m_scale_touch_pos1, m_scale_touch_pos2;
    private Vector2 m_begin_pos, m_moving_pos;
    private float scale_length_tmp, cur_max_length;
    private float m_last_distance;
    private bool m_last_click_drag = false;
    private float m_temp_distance;
    private float m_distance_smooth;
    private float m_distance_dif;

    // Use this for initialization
	void Start () 
    {
        m_hit_pos = m_dragon.position;
        m_look_pos = m_dragon.position + Vector3.down * 0.01f;
        m_dragon_camera = camera;
        m_trans = transform;
        // Length of the 960×640 diagonal, about 1153.8, used to scale zoom drags.
        cur_max_length = Mathf.Sqrt(960 * 960 + 640 * 640);
    }
	void Update () 
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_ray = m_dragon_camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(m_ray, out m_hit, Mathf.Infinity))
                {
                    m_hit_pos = m_hit.point;
                    m_need_run = true;
                }
            }
            
            if (m_need_run)
            {
                
                // Walking continues until the dragon is within closeDistance of the target on the
                // XZ plane.
                if (UserDistance(m_dragon.position,m_hit_pos) > closeDistance)
                {
                    
                    m_dragon.LookAt(m_hit_pos);//設定bug被攻龍的方向
                    m_dragon.Translate(Vector3.forward * 0.8f * Time.deltaTime);                //bug被攻龍向目標移動
                    // CameraAndDragonDis is dragon z minus camera z, so it is positive while the
                    // camera is behind the dragon along z.
                    if (CameraAndDragonDis() < m_min_distance)//作用於鏡頭最小離龍的距離
                    {
                        m_camera_z = m_dragon.position.z - m_min_distance;
                    }
                    else if (CameraAndDragonDis() > m_max_distance)//作用於鏡頭最大離龍的距離
                    {
                        m_camera_z = m_dragon.position.z - m_max_distance;
                    }
                    else
                    {
                        m_camera_z = m_trans.position.z;
                    }

                    // The camera keeps its own height, takes the dragon's x, and takes the clamped
                    // z.
                    SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
                }
                else
                {
                    m_need_run = false;
                }
            }
            if (Input.GetMouseButtonDown(1))
            {
                // The first point is zero, so both vectors are the cursor's offset from the
                // screen's bottom-left corner. The zoom therefore depends on how far that offset
                // grows or shrinks from where the drag began.
                m_scale_touch_pos1 = Vector2.zero;
                m_scale_touch_pos2 = Input.mousePosition;
                // The distance at the start of the drag is the base that each zoom step is
                // measured from.
                m_last_distance = CameraAndDragonDis();
                m_begin_pos = m_scale_touch_pos2 - m_scale_touch_pos1;
            }
            else if (Input.GetMouseButton(1))
            {
                m_last_click_drag = true;
                m_scale_touch_pos2 = Input.mousePosition;
                m_moving_pos = m_scale_touch_pos2 - m_scale_touch_pos1;
                ScaleAndMoveCamera();
            }

        }
        else//電腦控制方式
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_ray = m_dragon_camera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(m_ray, out m_hit, Mathf.Infinity))
                {
                    m_hit_pos = m_hit.point;
                    m_need_run = true;
                }
            }
            if (m_need_run)
            {

                if (UserDistance(m_dragon.position, m_hit_pos) > closeDistance)
                {

                    m_dragon.LookAt(m_hit_pos);//設定bug被攻龍的方向
                    m_dragon.Translate(Vector3.forward * 0.8f * Time.deltaTime);                //bug被攻龍向目標移動
                    if (CameraAndDragonDis() < m_min_distance)//作用於鏡頭最小離龍的距離
                    {
                        m_camera_z = m_dragon.position.z - m_min_distance;
                    }
                    else if (CameraAndDragonDis() > m_max_distance)//作用於鏡頭最大離龍的距離
                    {
                        m_camera_z = m_dragon.position.z - m_max_distance;
                    }
                    else
                    {
                        m_camera_z = m_trans.position.z;
                    }

                    SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
                }
                else
                {
                    m_need_run = false;
                }
            }
            if (Input.GetMouseButtonDown(1))
            {
                m_scale_touch_pos1 = Vector2.zero;
                m_scale_touch_pos2 = Input.mousePosition;
                m_last_distance = CameraAndDragonDis();
                m_begin_pos = m_scale_touch_pos2 - m_scale_touch_pos1;
            }
            else if (Input.GetMouseButton(1))
            {
                m_last_click_drag = true;
                m_scale_touch_pos2 = Input.mousePosition;
                m_moving_pos = m_scale_touch_pos2 - m_scale_touch_pos1;
                ScaleAndMoveCamera();
            }
        }
       
	}

    void LateUpdate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the camera is eased only when it is too close, and only when fewer than
            // two touches are down.
            if (Input.touchCount < 2 && CameraAndDragonDis() < m_min_distance)
            {
                // Eases toward just inside the limit (0.9). For example, with a distance of 0.6
                // and a deltaTime of 0.02, Lerp moves 8% of the way to 0.624.
                m_camera_z = m_dragon.position.z - (Mathf.Lerp(CameraAndDragonDis(), m_min_distance + 0.1f, 4 * Time.deltaTime));
                SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
            }
        }
        else
        {
            // Easing waits until the right button is released, so it does not undo a zoom in
            // progress.
            if (!Input.GetMouseButton(1) && CameraAndDragonDis() < m_min_distance)
            {
                m_camera_z = m_dragon.position.z - (Mathf.Lerp(CameraAndDragonDis(), m_min_distance + 0.1f, 4 * Time.deltaTime));
                SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
            }
            if (!Input.GetMouseButton(1) && CameraAndDragonDis() > m_max_distance)
            {
                // Eases back toward 2.4 when the camera is farther than the maximum.
                m_camera_z = m_dragon.position.z - (Mathf.Lerp(CameraAndDragonDis(), m_max_distance - 0.1f, 4 * Time.deltaTime));
                SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
            }
        }
    }
    /// <summary>
    /// Returns the squared distance on the XZ plane and ignores height. It is not a true distance.
    /// </summary>
    public static float UserDistance(Vector3 pos1, Vector3 pos2)
    {
        return (pos1.x - pos2.x) * (pos1.x - pos2.x) + (pos1.z - pos2.z) * (pos1.z - pos2.z);
    }
    private void ScaleAndMoveCamera()
    {
        // The change is roughly quadratic in the drag. For example, a 60-pixel growth gives a
        // smooth factor of 2 and a change of 2 × 60 / 1153.8 ≈ 0.104 closer, so moving away from
        // the corner zooms in.
        m_distance_dif = m_moving_pos.magnitude - m_begin_pos.magnitude;
        m_distance_smooth = Mathf.Abs(m_distance_dif / 30);
        m_temp_distance = m_last_distance - m_distance_smooth * (m_distance_dif / cur_max_length);
        // During a drag the limits are looser, 0.56 to 3.0, and LateUpdate pulls the camera back
        // into range after release.
        if (m_temp_distance < m_min_distance * 0.7f)
        {
            m_camera_z = m_dragon.position.z - m_min_distance * 0.7f;
        }
        else if (m_temp_distance > m_max_distance * 1.2f)
        {
            m_camera_z = m_dragon.position.z - m_max_distance * 1.2f;
        }
        else
        {
            m_camera_z = m_dragon.position.z - m_temp_distance;
        }
        SetCamera(new Vector3(m_dragon.position.x, m_trans.position.y, m_camera_z));
    }

    private float CameraAndDragonDis()
    {
        return m_dragon.position.z - m_trans.position.z;
    }
    private void SetCamera(Vector3 pos)
    {
        m_trans.position = pos;
        // Aims the camera 0.2 units above the dragon's position after each move.
        m_trans.LookAt(m_dragon.transform.position + Vector3.up * 0.2f);
    }
}
