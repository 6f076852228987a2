/*
 * Drives the on-screen look of one board item through NGUI. Start caches the child animation,
 * count label, "ibtn" sprite and frame animator, and Update keeps the "+N" count badge current
 * while counting down a random timer that triggers a blink. Play switches among the
 * ItemObjectStatus looks, using GetItemSpriteName and GetPrefixStr to choose sprite names from the
 * item's type. Pressing the item hands it to GamePlay as the selected item.
 */
using UnityEngine;

public enum ItemObjectStatus
{
	Normal,
	Point,
	Drop,
	Jump,
	Nictation,
}

public class ItemObject : MonoBehaviour 
{

	public Item itemScript;
	public Animation anim ;

	private Transform countTran;
	public UILabel countNum;

	private MTUIAnimation uiAnim;
	public UISprite sprite;
	/// <summary>
	/// Start replaces this starting value with a random 4 to 12 second interval.
	/// </summary>
	private float nictationTime = 10;	//10秒间隔
	public int value = 1;
	public int score = 20;
	public int bonus = 0;
	private ItemObjectStatus curStatus =  ItemObjectStatus.Normal;

	private UISprite mImg;
	void Start ()
	{
		anim = this.GetComponentInChildren<Animation>();
		countTran = NGUITools.GetTrans(this.transform,"count");
		countNum = countTran.GetComponentInChildren<UILabel>();
		mImg  = NGUITools.GetTrans(this.transform,"ibtn").GetComponent<UISprite>();
		uiAnim = GetComponentInChildren<MTUIAnimation>();
		nictationTime = GetNictationTime();
	}

	private float GetNictationTime()
	{
		return Random.Range(4f,12f);
	}

	void Update ()
	{
		// The badge shows the total beyond one, so value 2 with bonus 1 displays "+2", and a total
		// of 1 or less hides it.
		if(value + bonus > 1)
		{
			countTran.active = true;
			countNum.text = "+" + (value + bonus - 1);
		}
		else
		{
			countTran.active = false;
		}

		nictationTime -= Time.deltaTime;

		// The timer restarts on every expiry, even when the blink is skipped because the item is
		// jumping.
		if(nictationTime < 0)
		{
			nictationTime = GetNictationTime();
			if(curStatus != ItemObjectStatus.Jump)
			{
				Play(ItemObjectStatus.Nictation);
			}
		}
	}

	void OnPress()
	{
		// Selection only happens when the square holding the item allows the item to be moved out.
		if(itemScript.staySquare.CanMoveItemOut())
		{
			GamePlay.Instance.selectedItem = itemScript;
		}
	}
	/// <summary>
	/// 播放状态变更
	/// </summary>
	/// <param name="status">Status.</param>
	public void Play(ItemObjectStatus status)
	{
		// Unity makes a destroyed component compare equal to null, so a call that arrives after
		// destruction does nothing.
		if(this == null ) return;
		curStatus = status;
		// Components are looked up again when missing, so Play also works if it is called before
		// Start has run.
		if(uiAnim == null)
			uiAnim = GetComponentInChildren<MTUIAnimation>();

		if(anim == null)
			anim = GetComponentInChildren<Animation>();

		if(mImg == null)
		{
			mImg  = NGUITools.GetTrans(this.transform,"ibtn").GetComponent<UISprite>();
		}

		switch (status) 
		{
			case ItemObjectStatus.Normal:
			{
				anim.Stop();
				mImg.pivot = UIWidget.Pivot.Center;
				anim.transform.localPosition = Vector3.zero;
				uiAnim.enabled = false;
				sprite.spriteName = GetItemSpriteName();
				sprite.MakePixelPerfect();
				break;
			}
			case ItemObjectStatus.Point:
			{
				sprite.width = 1;
				sprite.height = 1;
				break;
			}
			case ItemObjectStatus.Drop:
			{
				// A drop is ignored while any animation is still playing, so an ongoing fly is not
				// restarted.
				if(anim.isPlaying == true) break; 
				uiAnim.enabled = false;
				mImg.pivot = UIWidget.Pivot.Bottom;
				// The bottom pivot and downward offset set the starting pose for the "ItemFly"
				// clip.
				anim.transform.localPosition = new Vector3(0,-40,0);

				sprite.spriteName = GetItemSpriteName();
				sprite.MakePixelPerfect();
				anim.Play("ItemFly");
				break;
			}
			case ItemObjectStatus.Jump:
			{
				anim.Stop();
				mImg.pivot = UIWidget.Pivot.Center;
				anim.transform.localPosition = Vector3.zero;
				sprite.spriteName = GetItemSpriteName();
				sprite.MakePixelPerfect();
				anim.Play("ItemHint");
				break;
			}
			case ItemObjectStatus.Nictation:
			{
				// Eggs and chicks have no blink frames, and a playing animation also blocks the
				// blink.
				if(itemScript.type == ItemType.egg || itemScript.type == ItemType.broken_egg || itemScript.type == ItemType.chick)
				{
					break;   	
				}
				if(anim.isPlaying == true) break; 
				mImg.pivot = UIWidget.Pivot.Center;
				anim.transform.localPosition = Vector3.zero;
				// The prefix picks this type's frame set, and the animator is rebuilt and rewound
				// to play it once.
				uiAnim.mPrefix = GetPrefixStr(ItemObjectStatus.Nictation);
				uiAnim.RebuildSpriteList();
				uiAnim.mLoop = false;
				uiAnim.ResetToFirstSprite();
				uiAnim.enabled = true;
				break;
			}
		}
	}


	string GetPrefixStr(ItemObjectStatus status)
	{
		// Types not listed below, and statuses other than Jump and Nictation, get an empty prefix.
		string prefix = string.Empty;
		
		switch (status) 
		{
			case ItemObjectStatus.Jump:
			{
				switch (itemScript.type)
				{
					case ItemType.purple:
					{
						prefix = "apple-";
						break;
					}
					case ItemType.green:
					{
						prefix = "carrot-";
						break;
					}
					case ItemType.blue:
					{
						prefix = "qiezi-";
						break;
					}
					case ItemType.red:
					{
						prefix = "mango-";
						break;
					}
					case ItemType.brown:
					{
						prefix = "caomei-";
						break;
					}
					case ItemType.yellow:
					{
						prefix = "water-";
						break;
					}
				}
				break;
			}
			case ItemObjectStatus.Nictation:
			{
				switch (itemScript.type)
				{
				case ItemType.purple:
				{
					prefix = "nictation-4-";
					break;
				}
				case ItemType.green:
				{
					prefix = "nictation-0-";
					break;
				}
				case ItemType.blue:
				{
					prefix = "nictation-5-";
					break;
				}
				case ItemType.red:
				{
					prefix = "nictation-1-";
					break;
				}
				case ItemType.brown:
				{
					prefix = "nictation-3-";
					break;
				}
				case ItemType.yellow:
				{
					prefix = "nictation-2-";
					break;
				}
				}
				break;
			}
		}
		return prefix;
	}




	string GetItemSpriteName()
	{
		string spriteName = string.Empty;

		switch (itemScript.type) 
		{
			case ItemType.green :
			case ItemType.red :
			case ItemType.yellow :
			case ItemType.brown :
			case ItemType.purple :
			case ItemType.blue:
			{
				// The six colour types share one naming pattern: "icon-0" followed by the enum's
				// integer value.
				spriteName = "icon-0" + (int)itemScript.type;
				break;
			}
			case ItemType.egg :
			{
				spriteName = "egg-00";
				break;
			}
			case ItemType.broken_egg :
			{
				spriteName = "egg-01";
				break;
			}
			case ItemType.chick :
			{
				spriteName = "egg-02";
				break;
			}
		}
		// Any type not handled above returns an empty sprite name.
		return spriteName;
	}
}
