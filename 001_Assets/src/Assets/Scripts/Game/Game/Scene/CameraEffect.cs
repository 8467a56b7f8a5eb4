using UnityEngine;

// The game camera's effects: the map-loading screen (MapLoading) shown while a map loads, faded out when
// the map is in, and a short shake.
public class CameraEffect : MonoBehaviour
{
    public GameObject mMapLoadingPrefab;        // prefab with MapLoading
    public string mMapLoadingPath = "GameController/Prefab/MapLoading/MapLoading";
    public float mShakeTime = 0.4f;
    public float mShakeRange = 8f;

    public bool showLoading = false;            // the loading screen is up (the joystick ignores touches)
    public bool Out = false;                    // set: fade the loading screen out
    public bool ShakeOpen = false;              // set: shake the camera once

    private MapLoading mMapLoading;
    private float mShakeLeft;
    private Vector3 mShakeOrigin;

    // a map starts loading: show the loading screen
    public void InMap()
    {
        if (mMapLoading == null)
        {
            GameObject prefab = mMapLoadingPrefab;
            if (prefab == null)
                prefab = Resources.Load(mMapLoadingPath, typeof(GameObject)) as GameObject;
            if (prefab == null)
                return;
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            mMapLoading = go.GetComponent<MapLoading>();
            mMapLoading.mCameraEffect = this;
        }
        Out = false;
        showLoading = true;
        mMapLoading.StartLoading();
    }

    // the loading screen has finished (MapLoading calls it when it has faded or stopped)
    public void Over()
    {
        DestroyMapLoading();
    }

    public void DestroyMapLoading()
    {
        Out = false;
        showLoading = false;
        if (mMapLoading != null)
        {
            Destroy(mMapLoading.gameObject);
            mMapLoading = null;
        }
    }

    void Update()
    {
        if (Out)
        {
            Out = false;
            if (mMapLoading != null)
                mMapLoading.StartCoroutine("Out");
            else
                Over();
        }

        if (ShakeOpen)
        {
            ShakeOpen = false;
            if (mShakeLeft <= 0f)
                mShakeOrigin = transform.localPosition;
            mShakeLeft = mShakeTime;
        }
        if (mShakeLeft > 0f)
        {
            mShakeLeft -= Time.deltaTime;
            if (mShakeLeft > 0f)
                transform.localPosition = mShakeOrigin + new Vector3(Random.Range(-mShakeRange, mShakeRange), Random.Range(-mShakeRange, mShakeRange), 0f);
            else
                transform.localPosition = mShakeOrigin;
        }
    }
}
