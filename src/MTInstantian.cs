/*
 * Keeps a pool of copies of one template object under a parent and hands them out.
 * create_item_list and item_in_use_list are parallel lists: index i of one describes the copy at
 * index i of the other. GopInstantiate lays out a whole set on a grid and hides the surplus.
 * AddItem, ReturnItem and ClearItem manage copies one at a time through the same in-use flags.
 * Init must run first, since every path reads the template and the parent.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MTInstantian{
	public Transform cur_parent;
	private GameObject instantiate_obj;
	private float create_item_height;
	private float create_item_width;
	private float create_item_line_num;
	
	private List<Transform> create_item_list = new List<Transform>();
	
	private List<bool> item_in_use_list = new List<bool>();
	
	
	/// <summary>
	/// line_num is the column count. It is stored as a float, so the grid maths in GopInstantiate
	/// divides in floating point and then casts the row back to int.
	/// </summary>
	public void Init(Transform parent, GameObject instantiate, float height = 0, float width = 0, int line_num = 1){
		cur_parent = parent;
		instantiate_obj = instantiate;
		create_item_height = height;
		create_item_width = width;
		create_item_line_num = line_num;
	}
	
	public void GopInstantiate(int need_num, ref List<Transform> need_list){
		need_list.Clear();
		
		Transform cur_item = null;
			
		for(int i = 0; i < need_num; i++){
			
			if(i < create_item_list.Count){
				cur_item = create_item_list[i];
				item_in_use_list[i] = true;
				NGUITools.SetActive(cur_item, true);
			}
			else{
				// Only a newly made copy gets the parent's layer; a reused copy keeps whatever
				// layer it already had.
				cur_item = ((GameObject)GameObject.Instantiate(instantiate_obj)).transform;
				
				create_item_list.Add(cur_item);
				item_in_use_list.Add(true);
				
				NGUITools.SetLayer(cur_item.gameObject, cur_parent.gameObject.layer);
			}
			
			cur_item.parent = cur_parent;
			cur_item.name = instantiate_obj.name;
			cur_item.localScale = Vector3.one;
			// Grid slot of index i: column i % line_num times width, row i / line_num times
			// height, going down. With line_num 3, width 100, height 50, item 4 goes to (100,
			// -50).
			cur_item.localPosition = new Vector3(i % create_item_line_num * create_item_width, -(int)(i / create_item_line_num) * create_item_height, 0);
			cur_item.localEulerAngles = Vector3.zero;
			
			need_list.Add(cur_item);
			
		}
		
		
		// Copies past need_num are hidden and flagged free, so AddItem can hand them out later.
		for(int i = need_num;i < create_item_list.Count;i ++){
			create_item_list[i].name = instantiate_obj.name;
			
			
			item_in_use_list[i] = false;
			NGUITools.SetActive(create_item_list[i], false);
		}
		
	}
	
	public Transform AddItem(){
		
		Transform cur_trans = null;
		
		// The lowest free index wins. A new copy is made only when none is free, and it is placed
		// at the parent's origin rather than on the grid.
		for(int i = 0;i < item_in_use_list.Count;i ++){
			if(!item_in_use_list[i]){
				cur_trans = create_item_list[i];
				item_in_use_list[i] = true;
				
				break;
			}
		}
		
		if(cur_trans == null){
			cur_trans = ((GameObject)GameObject.Instantiate(instantiate_obj)).transform;
			
			create_item_list.Add(cur_trans);
			item_in_use_list.Add(true);
		}
		else{
			NGUITools.SetActive(cur_trans, true);
		}

		cur_trans.parent = cur_parent;
		cur_trans.name = instantiate_obj.name;
		cur_trans.localScale = Vector3.one;
		cur_trans.localPosition = Vector3.zero;
		cur_trans.localEulerAngles = Vector3.zero;
		
		return cur_trans;
		
	}
	
	/// <summary>
	/// With set_status false the copy is also hidden, while true frees it and leaves it visible.
	/// The copy is matched by reference; a transform not in the pool is only shown or hidden.
	/// </summary>
	public void ReturnItem(Transform return_trans, bool set_status = false){
		NGUITools.SetActive(return_trans, set_status);
		
		for(int i = 0;i < create_item_list.Count;i ++){
			if(create_item_list[i] == return_trans){
				item_in_use_list[i] = false;
				create_item_list[i].name = instantiate_obj.name;
				break;
			}
		}
	}
	
	public void ClearItem(){
		for(int i = 0;i < create_item_list.Count;i ++){
			create_item_list[i].name = instantiate_obj.name;
			
			
			item_in_use_list[i] = false;
			NGUITools.SetActive(create_item_list[i], false);
		}
	}
	

	
	// tools: get all drag contents.
	public static void GetAllDragContents(Transform go, ref List<UIDragScrollView> res_list){
		
		
		// Walks depth first, checking a node before its children. Results are appended, so the
		// caller clears the list beforehand.
		UIDragScrollView drag_content = go.GetComponent<UIDragScrollView>();
		if(drag_content != null){
			res_list.Add(drag_content);
		}
		
		int childCount = go.GetChildCount();
		for(int i = 0; i < childCount; i ++){
			GetAllDragContents(go.GetChild(i), ref res_list);
		}
	}
	
}
