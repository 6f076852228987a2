using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame animation of the UISprite beside it: shows, mFPS frames a second, the sprites of its atlas
/// whose names start with mPrefix, in name order. A run without mLoop stops on its last frame and
/// disables this component.
/// </summary>
public class MTUIAnimation : MonoBehaviour
{
	public string mPrefix = string.Empty;
	public bool mLoop = true;
	public int mFPS = 30;

	private UISprite mSprite;
	private List<string> mSpriteNames = new List<string>();
	private int mIndex = 0;
	private float mDelta = 0f;

	void Start()
	{
		RebuildSpriteList();
	}

	void Update()
	{
		if (mSpriteNames.Count == 0 || mFPS <= 0)
			return;

		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (mIndex + 1 < mSpriteNames.Count)
			{
				mIndex++;
			}
			else if (mLoop)
			{
				mIndex = 0;
			}
			else
			{
				enabled = false;
				return;
			}
			mSprite.spriteName = mSpriteNames[mIndex];
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null)
			mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null)
			return;

		BetterList<string> names = mSprite.atlas.GetListOfSprites();
		for (int i = 0; i < names.size; i++)
		{
			if (names[i].StartsWith(mPrefix, System.StringComparison.Ordinal))
				mSpriteNames.Add(names[i]);
		}
		mSpriteNames.Sort(string.CompareOrdinal);
	}

	public void ResetToFirstSprite()
	{
		mIndex = 0;
		mDelta = 0f;
		if (mSprite != null && mSpriteNames.Count > 0)
			mSprite.spriteName = mSpriteNames[0];
	}
}
