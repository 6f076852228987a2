/*
 * Builds a scrolling list whose view is a separate draggable camera placed over a panel.
 * CreateCamera loads that camera from a prefab and sizes its viewport to the panel's BoxCollider,
 * and Init stores it along with the item parent and the templates. There are two modes: one
 * template laid out on a fixed grid, or several templates whose rows are stacked below each other
 * across calls keyed by a line index. Each GopInstantiate hands back its earlier camera queue
 * entry and takes a new one to set layer depth. It also points every UIDragCamera inside each item
 * at the draggable camera, so dragging an item scrolls the view.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MTInstantianObjList{
	
	public EnumUICameraTag main_ui_camera_tag;
	
	
	public enum ScrollDirection{
		Horizontal,
		Vertical,
		none
	}
	
	private UIPanel cur_panel;
	
	private Transform cur_dragable_camera;
	
	/// <summary>
	/// Appended to the current skin's prefab path from MTUIController to form the Resources path.
	/// </summary>
	private string dragable_camera_prefab = "scroll_view_camera_solar";

	private Vector3 start_pos;
	
	public UIDraggableCamera cur_dragable_camera_sp;

	public Transform cur_parent;
	public Transform m_cur_root;
	private GameObject instantiate_obj;
	private float create_item_height;
	private float create_item_width;
	private float create_item_line_num;
	
	private GameObject scroll_view_camera;
	
	public Vector3 mCenterOffset;
	
	private CameraQueueObj m_cur_queue_obj;
	private List<Transform> create_item_list = new List<Transform>();
	
	
	private List<UIDragCamera> m_drag_contents = new List<UIDragCamera>();
	
	private List<GameObject> m_instantiate_obj_list = new List<GameObject>();
	private List<Vector3> m_position_attr_list = new List<Vector3>();
	
	private float m_insert_position_y;
	

	private List<List<Transform>> m_has_creat_trans_list = new List<List<Transform>>();
	private List<List<Transform>> m_has_used_trans_list = new List<List<Transform>>();
	
	
	/// <summary>
	/// Single-template mode: height and width are the row and column spacing and line_num the
	/// column count, all read by the first GopInstantiate overload.
	/// </summary>
	public void Init(Transform panel, Transform parent, GameObject instantiate, float height, float width = 0, int line_num = 1, ScrollDirection cur_direction = ScrollDirection.Vertical, int camera_depth = 0, Camera source_camera = null){
		

		cur_dragable_camera = CreateCamera(panel, cur_direction, camera_depth, source_camera);
		
		if(cur_dragable_camera == null){
			Debug.Log("[init scroll_view_camera err].");
		}
		
		// start_pos is the local position that GopInstantiate restores when re_position is true,
		// scrolling the view back to its start.
		mCenterOffset = cur_dragable_camera.position;
		start_pos = cur_dragable_camera.localPosition;
		
		
		cur_dragable_camera_sp.rootForBounds = parent;
		
		
		m_cur_root = panel;
		cur_parent = parent;
		instantiate_obj = instantiate;
		create_item_height = height;
		create_item_width = width;
		create_item_line_num = line_num;
		
		
		m_cur_queue_obj = new CameraQueueObj();
	}
	

	
	public Transform CreateCamera(Transform root, ScrollDirection cur_direction = ScrollDirection.Vertical, int camera_depth = 0, Camera source_camera = null){
		
		string skin_path = MTUIController.GetCurUINeedPrefab();
		
		string scroll_camera_path = skin_path + dragable_camera_prefab;
		
		
		GameObject drag_camera_res = (GameObject)Resources.Load(scroll_camera_path);
		scroll_view_camera =  (GameObject)GameObject.Instantiate(drag_camera_res);
		if(scroll_view_camera == null){
			Debug.Log("[scroll_view_camera load fail].");
			return null;
		}
		scroll_view_camera.name = root.name + "_scroll_camera";
		cur_dragable_camera_sp = scroll_view_camera.GetComponent<UIDraggableCamera>();
		
		NGUITools.SetUICameraLayer(scroll_view_camera, root.gameObject.layer);
		
		// Scale sets how far a drag moves the camera on each axis: vertical allows only y,
		// horizontal only x, and none freezes both.
		if(cur_direction == ScrollDirection.Vertical){
			cur_dragable_camera_sp.scale = new Vector2(0, 1);
		}else if(cur_direction == ScrollDirection.Horizontal){
			cur_dragable_camera_sp.scale = new Vector2(1, 0);
		}else{
			cur_dragable_camera_sp.scale = new Vector2(0, 0);
		}
		
		scroll_view_camera.transform.parent = root;
		scroll_view_camera.transform.localScale = Vector3.one;
		// Stays inactive until a GopInstantiate call has at least one item to show.
		scroll_view_camera.gameObject.active = false;
		
		MTSetViewport set_view_port = scroll_view_camera.GetComponent<MTSetViewport>();
		
		// The panel's BoxCollider marks the visible area. The camera is centred on it and copies
		// its size into a collider of its own.
		BoxCollider temp_bc = root.GetComponent<BoxCollider>();
		if(temp_bc != null)
		{
			scroll_view_camera.transform.localPosition = new Vector3(temp_bc.center.x, temp_bc.center.y, 0);
			
			BoxCollider new_bc = scroll_view_camera.AddComponent<BoxCollider>();
			new_bc.center = Vector3.forward * 10;//to avoid restrict by mask;
			new_bc.size = temp_bc.size;
			
			
			if(source_camera == null){
				set_view_port.sourceCamera = MTUIController.mcCurController.GetUICamera();
			}
			else{
				set_view_port.sourceCamera = source_camera;
			}
			
			if(camera_depth == 0){
				// Depth 0 means one above the source camera, so the scroll view draws over it; any
				// other value is used as given.
				scroll_view_camera.camera.depth = set_view_port.sourceCamera.depth + 1;
			}
			else{
				scroll_view_camera.camera.depth = camera_depth;
			}
			
			
			if(set_view_port.sourceCamera == null){
				Debug.Log("[important err.view port camera null]");
				return null;
			}
			
			
			// The corners are the collider's centre plus or minus half its size, converted to
			// world space. A collider centred at (0,0) with size (200,100) gives local corners
			// (-100,50) and (100,-50).
			set_view_port.topLeft = root.TransformPoint(temp_bc.center + new Vector3(-temp_bc.size.x / 2, temp_bc.size.y / 2, 0));
			set_view_port.bottomRight = root.TransformPoint(temp_bc.center + new Vector3(temp_bc.size.x / 2, -temp_bc.size.y / 2, 0));
			
			set_view_port.SetViewRect();
			
			// The panel's collider is destroyed after use, so a later CreateCamera on the same
			// panel finds none and skips this sizing.
			GameObject.Destroy(temp_bc);
		}
		
		UICamera.ReSortCamera();
		
		return scroll_view_camera.transform;
	}
	
	public void GopInstantiate(int need_num, ref List<Transform> need_list, bool re_position = true, bool is_muti_camera = false){
		
		// A non-zero layer marks an entry taken by an earlier call; it is handed back before a new
		// one is fetched.
		if(m_cur_queue_obj.m_layer != 0){
			MTUIController.mCameraQueue.ReturnCamera(m_cur_queue_obj);
		}
		
		// Unless several scroll cameras share the panel, the panel's scroll camera is also
		// returned to the queue.
		if(!is_muti_camera)
			MTUIController.mCameraQueue.ReturnScrollCamera(m_cur_root);
		
		m_cur_queue_obj = MTUIController.mCameraQueue.GetCamera(m_cur_root, false, 0);
		
		MTCameraQueue.SetUILayerDepth(m_cur_root, cur_dragable_camera.gameObject, m_cur_queue_obj);

		need_list.Clear();
		if(re_position){
			cur_dragable_camera.localPosition = start_pos;
		}

		if(need_num > 0){
			scroll_view_camera.gameObject.active = true;
		}else{
			scroll_view_camera.gameObject.active = false;
		}
		
		Transform cur_item = null;
		
		for(int i = 0; i < need_num; i++){
			
			// Copies are reused by index. This mode keeps no in-use flags, so the first need_num
			// copies are always the ones shown.
			if(i < create_item_list.Count){
				cur_item = create_item_list[i];
			}
			else{
				cur_item = ((GameObject)GameObject.Instantiate(instantiate_obj)).transform;
				
				create_item_list.Add(cur_item);
			}
			
			NGUITools.SetLayer(cur_item.gameObject, cur_parent.gameObject.layer);
			
			cur_item.parent = cur_parent;
			cur_item.name = instantiate_obj.name;
			cur_item.localScale = Vector3.one;
			cur_item.localPosition = new Vector3(i % create_item_line_num * create_item_width, - (int)(i / create_item_line_num) * create_item_height, 0);
			cur_item.localEulerAngles = Vector3.zero;
			
			
			// Cleared for each item because GetAllDragContents appends to the list.
			m_drag_contents.Clear();
			MTInstantianObjList.GetAllDragContents(cur_item, ref m_drag_contents);
			
			for(int j = 0,jmax = m_drag_contents.Count; j < jmax; j ++){
				m_drag_contents[j].draggableCamera = cur_dragable_camera_sp;
			}
			
			// Activated only after layer, placement and drag wiring are all set.
			NGUITools.SetActive(cur_item, true);
			
			need_list.Add(cur_item);
			
		}
		
		
		// Surplus copies from a larger earlier call are hidden but kept for reuse.
		for(int i = need_num;i < create_item_list.Count;i ++){
			create_item_list[i].name = instantiate_obj.name;
			NGUITools.SetActive(create_item_list[i], false);
		}
		
		m_drag_contents.Clear();
	}
	
	
	
	
	
	// tools: get all drag contents.
	public static void GetAllDragContents(Transform go, ref List<UIDragCamera> res_list){
		
		
		UIDragCamera drag_content = go.GetComponent<UIDragCamera>();
		if(drag_content != null){
			res_list.Add(drag_content);
		}
		
		int childCount = go.GetChildCount();
		for(int i = 0; i < childCount; i ++){
			GetAllDragContents(go.GetChild(i), ref res_list);
		}
	}
	
	
	
	
	/// <summary>
	/// Multi-template mode: the template at index k takes its layout from position_attr_list[k],
	/// with x as the row height, y as the column width and z as the items per row. Both lists are
	/// stored by reference, not copied.
	/// </summary>
	public void Init(Transform panel, Transform parent, List<GameObject> instantiate, List<Vector3> position_attr_list, ScrollDirection cur_direction = ScrollDirection.Vertical, int camera_depth = 0, Camera source_camera = null){
		

		cur_dragable_camera = CreateCamera(panel, cur_direction, camera_depth, source_camera);
		
		if(cur_dragable_camera == null){
			Debug.Log("[init scroll_view_camera err].");
		}
		
		mCenterOffset = cur_dragable_camera.position;
		start_pos = cur_dragable_camera.localPosition;
		cur_dragable_camera_sp.rootForBounds = parent;
		
		m_cur_root = panel;
		cur_parent = parent;
		m_instantiate_obj_list = instantiate;
		m_position_attr_list = position_attr_list;
		
		m_cur_queue_obj = new CameraQueueObj();
	}
	
	public void GopInstantiate(int need_num, ref List<Transform> need_list, int m_instantiate_obj_index, int m_line_index, bool re_position = true, bool is_muti_camera = false){
		
		if(m_cur_queue_obj.m_layer != 0){
			MTUIController.mCameraQueue.ReturnCamera(m_cur_queue_obj);
		}
		
		if(!is_muti_camera)
			MTUIController.mCameraQueue.ReturnScrollCamera(m_cur_root);
		
		m_cur_queue_obj = MTUIController.mCameraQueue.GetCamera(m_cur_root, false, 0);
		
		MTCameraQueue.SetUILayerDepth(m_cur_root, cur_dragable_camera.gameObject, m_cur_queue_obj);

		// Line index 0 starts a fresh list by resetting the result list, the used records and the
		// y offset. Later indices append below what is already there, so need_list keeps the
		// earlier rows.
		if(m_line_index == 0){
			need_list.Clear();
			m_has_used_trans_list.Clear();
			m_insert_position_y = 0;
		}
		
		if(re_position){
			cur_dragable_camera.localPosition = start_pos;
		}

		// The count includes items from earlier calls, so an empty later call leaves the camera
		// on.
		if(need_list.Count + need_num > 0){
			scroll_view_camera.gameObject.active = true;
		}else{
			scroll_view_camera.gameObject.active = false;
		}
		
		Transform cur_item = null;
		List<Transform> temp_create_list = new List<Transform>();
		List<Transform> temp_used_list = new List<Transform>();
		
	
		// Lists of created and used copies are kept per template index, and a new pair is added
		// the first time an index is seen.
		if(m_instantiate_obj_index < m_instantiate_obj_list.Count) 
		{
			if(m_instantiate_obj_index < m_has_creat_trans_list.Count){
				temp_create_list = m_has_creat_trans_list[m_instantiate_obj_index];
			}
			else{
				m_has_creat_trans_list.Add(temp_create_list);
			}
			
			if(m_instantiate_obj_index < m_has_used_trans_list.Count){
				temp_used_list = m_has_used_trans_list[m_instantiate_obj_index];
			}
			else{
				m_has_used_trans_list.Add(temp_used_list);
			}
		}
		else
		{
			// Returns before the result list or the offset change, but after the camera queue and
			// position work above.
			Debug.LogError("ERROR, NO THIS OBJECT");
			return;
		}
		
		
		float cur_line_height = m_position_attr_list[m_instantiate_obj_index].x;
		float cur_line_width = m_position_attr_list[m_instantiate_obj_index].y;
		int cur_line_num = (int)m_position_attr_list[m_instantiate_obj_index].z;
		
		// Free copies are the created ones not yet used since the last reset. They are taken in
		// order after the used ones, which fill the front of temp_create_list.
		int reuse_num = temp_create_list.Count - temp_used_list.Count;

		for(int i = 0; i < need_num; i++){
			
		
			if(i < reuse_num){
				cur_item = temp_create_list[temp_used_list.Count];
				NGUITools.SetActive(cur_item, true);
				
				temp_used_list.Add(cur_item);
			}
			else{
				cur_item = ((GameObject)GameObject.Instantiate(m_instantiate_obj_list[m_instantiate_obj_index])).transform;
				
				temp_create_list.Add(cur_item);
				temp_used_list.Add(cur_item);
			}
			
			NGUITools.SetLayer(cur_item.gameObject, cur_parent.gameObject.layer);
			
			cur_item.parent = cur_parent;
			cur_item.name = m_instantiate_obj_list[m_instantiate_obj_index].name;
			cur_item.localScale = Vector3.one;
			// Here i / cur_line_num is integer division. With 2 per row, width 80, height 60 and
			// an offset of 120, item 3 goes to (80, -180).
			cur_item.localPosition = new Vector3(i % cur_line_num * cur_line_width, - (i / cur_line_num * cur_line_height + m_insert_position_y), 0);
			cur_item.localEulerAngles = Vector3.zero;
			
			
			m_drag_contents.Clear();
			MTInstantianObjList.GetAllDragContents(cur_item, ref m_drag_contents);
			
			for(int j = 0,jmax = m_drag_contents.Count; j < jmax; j ++){
				m_drag_contents[j].draggableCamera = cur_dragable_camera_sp;
			}

			need_list.Add(cur_item);
			
		}
		

		// The y offset grows by the row count, a partial last row counting whole. With 5 items 2
		// per row it grows by three row heights.
		m_insert_position_y += cur_line_height * ((need_num + cur_line_num - 1) / cur_line_num);
		
		
		// Created copies not used since the last reset are hidden; the used ones stay visible.
		for(int i = temp_used_list.Count; i < temp_create_list.Count; i ++){
			temp_create_list[i].name = m_instantiate_obj_list[m_instantiate_obj_index].name;
			NGUITools.SetActive(temp_create_list[i], false);
		}
		
		m_drag_contents.Clear();
	}

}
