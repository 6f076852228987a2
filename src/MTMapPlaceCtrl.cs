/*
 * Shows one stage node of a map from the MapPlace it holds. Child objects are looked up by name
 * once, in Start or on the first ShowMapPlace, whichever comes first. ShowMapPlace uses the
 * place's status to choose which of the lock, number, stars and status sprite are visible. Two
 * states start coroutines: HAS_PLAY plays the star animation one star at a time, and MAX hides
 * everything, then grows the status sprite before showing the number.
 */
using UnityEngine;
using System.Collections;
using MTProtocol;

public class MTMapPlaceCtrl : MonoBehaviour {
    public MapPlace mMapPlace;
    private UILabel mNumlabel;
    private Transform mNumTran;
    private Transform mLockTran;
    private Transform mStarGroup;
    private Transform mStatusTran;
    private UISprite mStatusSp;

    /// <summary>
    /// Lets ShowMapPlace run before Start has looked up the children.
    /// </summary>
    private bool init = false;

    // Use this for initialization
    void Start() {
        Init();
        init = true;
    }

    private void Init() {
        mNumTran = NGUITools.GetTrans(transform, "num_group");
        mNumlabel = NGUITools.GetTrans(mNumTran, "num").GetComponent<UILabel>();

        mLockTran = NGUITools.GetTrans(transform, "lock");

        mStarGroup = NGUITools.GetTrans(transform, "star_group");

        mStatusTran = NGUITools.GetTrans(transform, "status");
        mStatusSp = mStatusTran.GetComponent<UISprite>();

        
    }

    private void test() {
        mMapPlace = new MapPlace();
        mMapPlace.m_status = 3;
        mMapPlace.m_place_id = 5;
        mMapPlace.m_star_num = 3;

        ShowMapPlace();
    }

    // Update is called once per frame
    void Update() {

    }


    public void ShowMapPlace() {
        if (!init) {
            Init();
            init = true;
        }


        // Ids count from 0 but are displayed from 1: place 5 shows 6.
        mNumlabel.text = (mMapPlace.m_place_id + 1).ToString();

        // A status that matches no branch changes nothing except the status sprite's size below.
        if (mMapPlace.m_status == (int)MTProtocol.MapPlace.State.INVALID) {
            NGUITools.SetActive(mStarGroup, false);
            NGUITools.SetActive(mNumTran, false);
            NGUITools.SetActive(mLockTran, true);

            mStatusSp.spriteName = GetStatusSpName();
        } else if (mMapPlace.m_status == (int)MTProtocol.MapPlace.State.VALID) {
            NGUITools.SetActive(mLockTran, false);
            NGUITools.SetActive(mNumTran, true);
            NGUITools.SetActive(mStarGroup, true);

            mStatusSp.spriteName = GetStatusSpName();
            // Children star1 to star3 are shown for the first m_star_num places: a count above 3
            // shows all three, and 0 or less shows none.
            for (int i = 0; i < 3; i++) {
                Transform star = NGUITools.GetTrans(mStarGroup, "star" + (i + 1));
                if (i < mMapPlace.m_star_num) {
                    star.active = true;
                    star.localScale = new Vector3(1, 1, 1);
                } else {
                    star.active = false;
                }
            }
        } else if (mMapPlace.m_status == (int)MTProtocol.MapPlace.State.PASSED) {
            NGUITools.SetActive(mLockTran, false);
            NGUITools.SetActive(mNumTran, true);
            NGUITools.SetActive(mStarGroup, true);

            mStatusSp.spriteName = GetStatusSpName();
            for (int i = 0; i < 3; i++) {
                Transform star = NGUITools.GetTrans(mStarGroup, "star" + (i + 1));
                if (i < mMapPlace.m_star_num) {
                    star.active = true;
                    star.localScale = new Vector3(1, 1, 1);
                } else {
                    star.active = false;
                }
            }

        } else if (mMapPlace.m_status == (int)MTProtocol.MapPlace.State.HAS_PLAY) {
            NGUITools.SetActive(mLockTran, false);
            NGUITools.SetActive(mNumTran, true);
            NGUITools.SetActive(mStarGroup, true);

            mStatusSp.spriteName = GetStatusSpName();
            for (int i = 0; i < 3; i++) {
                Transform star = NGUITools.GetTrans(mStarGroup, "star" + (i + 1));
                if (i < mMapPlace.m_star_num) {
                    star.active = true;
                    // Delays of 0.2, 0.4 and 0.6 seconds make the earned stars play one after
                    // another.
                    StartCoroutine(PlayStar(star.gameObject, i * 0.2f + 0.2f));
                } else {
                    star.active = false;
                }
            }

        } else if (mMapPlace.m_status == (int)MTProtocol.MapPlace.State.MAX) {
            NGUITools.SetActive(mLockTran, false);
            NGUITools.SetActive(mNumTran, false);
            NGUITools.SetActive(mStarGroup, false);

            mStatusSp.spriteName = GetStatusSpName();
            StartCoroutine(PlayNewStage());

        }

        // Resizes the sprite to match whichever sprite name was just set.
        mStatusSp.MakePixelPerfect();
    }

    private IEnumerator PlayStar(GameObject obj, float delayTime) {
        yield return new WaitForSeconds(delayTime);
        obj.animation.Play("map_star");
    }

    /// <summary>
    /// 新出现爪子
    /// </summary>
	private IEnumerator PlayNewStage() {
        // The status sprite starts at unit scale, waits 1.5 seconds, then tweens to (108,103,1)
        // over 0.3 seconds.
        mStatusTran.localScale = Vector3.one;
        yield return new WaitForSeconds(1.5f);

		iTween.ScaleTo(mStatusTran.gameObject, new Vector3(108,103,1), 0.3f);
        // The 0.4-second wait outlasts the 0.3-second tween, so the number appears after the
        // sprite has grown, scaling in from twice its size.
        yield return new WaitForSeconds(0.4f);
        NGUITools.SetActive(mNumTran, true);
        iTween.ScaleFrom(mNumTran.gameObject, new Vector3(2, 2, 1), 0.2f);
    }

    /// <summary>
    /// A place with 1 to 3 stars gets one icon; 0, negative or larger counts get the other.
    /// </summary>
    private string GetStatusSpName() {
        string spName = "map-icon-01";

        switch (mMapPlace.m_star_num) {
            case 1:
            case 2:
            case 3: spName = "map-icon-00"; break;
            case 0:
            default: spName = "map-icon-01"; break;
        }
        return spName;
    }
}
