/*
 * Drives a gauge made of two scrolling flame sprites and a gift reveal popup. SetEnergyPoint lifts
 * the sprites to one of nine levels, while Update scrolls them sideways, spins the loading
 * indicator and counts down to the fade. A reveal runs ShowGift, then RealShowGift 0.1 s later,
 * then DisapperaGift when waitDisappear runs out, then PlayCompleted, which fires the caller's
 * callback. UpdateGift can supply a late texture before the fade starts, and the collider stays
 * off after a reveal until OpenCollider is called.
 */
using System;
using System.Collections;
using UnityEngine;

public class EightDiagramsCenter : MonoBehaviour
{
    public int num;
    public int FlameFrameRate = 8;

    //火焰每次移动距离
    public float distancePerRate = 0.5f;

    public UISprite waterFlame;
    public UISprite waterFlame2;

    int start = -104;
    int height = 90;

    //顶点/底点
    float top = -3f;
    float bottom = -109.26f;

    public UITexture gift;

    //等待中
    public GameObject loadingTip;

    float time;
    int index = 0;
    System.Action playCompleted;

    /// <summary>
    /// Seconds left before the popup fades. Any negative value means no countdown is running, and
    /// Update counts it down.
    /// </summary>
    float waitDisappear = -1f;
    bool hasIcon;
    /// <summary>
    /// Set once a fade has begun so that UpdateGift stops swapping textures. PlayCompleted clears
    /// it.
    /// </summary>
    bool startDis;
    string giftName;
    public GameObject equipArea;

    //加载中旋转
    private float loadingTime;

    void Start()
    {
        equipArea.SetActive(false);
        loadingTip.SetActive(false);
        SetEnergyPoint(0);
    }

    public void SetEnergyPoint(int num)
    {
        // Levels outside 0..8 are ignored and leave the sprites where they are.
        if (num < 0 || num > 8)
        {
            return;
        }
        var waterPos = waterFlame.transform.localPosition;
        var waterPos2 = waterFlame2.transform.localPosition;
        // Interpolates between bottom and top in eighths. Level 4 gives -109.26 + 106.26 * 4 / 8 =
        // -56.13.
        waterPos.y = bottom + (top - bottom) * num / 8;
        if (num == 8)
        {
            // Level 8 lands exactly on top (-3) and is then pushed 3 units higher, to y = 0.
            waterPos.y += 3.0f;
        }
        waterPos2.y = waterPos.y;
        waterFlame.transform.localPosition = waterPos;
        waterFlame2.transform.localPosition = waterPos2;
        this.num = num;
    }

    void Update()
    {
        // Dividing by timeScale cancels game time scaling, so the scroll keeps its speed when time
        // is slowed.
        time += (Time.deltaTime / Time.timeScale);
        if (time > 1f / FlameFrameRate)
        {
            waterFlame.transform.localPosition = new Vector3(waterFlame.transform.localPosition.x - distancePerRate, waterFlame.transform.localPosition.y, waterFlame.transform.localPosition.z);
            waterFlame2.transform.localPosition = new Vector3(waterFlame2.transform.localPosition.x - distancePerRate, waterFlame2.transform.localPosition.y, waterFlame2.transform.localPosition.z);
            // When a sprite passes x = -92 it is placed 101.5 units right of the other one, so the
            // two leapfrog into an endless loop.
            if (waterFlame.transform.localPosition.x < -92f)
            {
                waterFlame.transform.localPosition = new Vector3(waterFlame2.transform.localPosition.x + 101.5f, waterFlame.transform.localPosition.y, waterFlame.transform.localPosition.z);
            }
            if (waterFlame2.transform.localPosition.x < -92f)
            {
                waterFlame2.transform.localPosition = new Vector3(waterFlame.transform.localPosition.x + 101.5f, waterFlame2.transform.localPosition.y, waterFlame2.transform.localPosition.z);
            }
            time = 0;
        }

        if (loadingTip.activeSelf)
        {
            loadingTime += UnityEngine.Time.deltaTime;
            if (loadingTime >= 0.01f)
            {
                loadingTime = 0f;
                loadingTip.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
        if (waitDisappear >= 0)
        {
            waitDisappear -= Time.deltaTime;
            if (waitDisappear < 0)
            {
                DisapperaGift();
            }
        }
    }

    void ShowGift(Texture2D texture)
    {
        this.GetComponent<Collider>().enabled = false;
        equipArea.SetActive(false);
        if (texture != null)
        {
            gift.mainTexture = texture;
            hasIcon = true;
            loadingTip.SetActive(false);
        }
        else
        {
            hasIcon = false;
            gift.mainTexture = null;
            loadingTip.SetActive(true);
        }
        // A previous fade left the area's alpha at 0, so it is made opaque again and any running
        // scale tween is stopped before the reveal.
        var c = equipArea.GetComponent<UISprite>().color;
        c.a = 1f;
        equipArea.GetComponent<UISprite>().color = c;
        iTween.Stop(equipArea);
        Invoke("RealShowGift", 0.1f);
    }

    public void ShowGift(Texture2D tex, string name, System.Action playCompleted)
    {
        this.playCompleted = playCompleted;
        this.giftName = name;
        ShowGift(tex);
    }

    public void UpdateGift(Texture2D texture)
    {
        // A null texture is ignored. Otherwise this only fills a placeholder: it does nothing when
        // an icon is already shown or the fade has begun, and a late texture restarts a 0.8 s
        // hold.
        if (texture == null)
        {
            return;
        }
        if (hasIcon)
        {
            return;
        }
        if (!startDis)
        {
            gift.GetComponent<UITexture>().mainTexture = texture;
            loadingTip.SetActive(false);
            waitDisappear = 0.8f;
            hasIcon = true;
        }
    }
    void RealShowGift()
    {
        equipArea.SetActive(true);
        iTween.ScaleFrom(equipArea, new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
        // A ready icon is held for 0.8 s. A placeholder waits 2 s, which gives UpdateGift time to
        // supply the texture.
        if (hasIcon)
        {
            waitDisappear = 0.8f;
        }
        else
        {
            waitDisappear = 2f;
        }
    }

    void DisapperaGift()
    {
        startDis = true;
        // Any earlier TweenAlpha is replaced by a fresh one that fades from 1 to 0 over 0.3 s.
        // PlayCompleted runs 0.1 s after the fade ends.
        var alpha = equipArea.GetComponent<TweenAlpha>();
        if (alpha != null)
        {
            UnityEngine.Object.Destroy(alpha);
        }
        alpha = equipArea.AddComponent<TweenAlpha>();
        alpha.from = 1;
        alpha.to = 0;
        alpha.duration = 0.3f;
        alpha.PlayForward();
        Invoke("PlayCompleted", 0.4f);
    }

    /// <summary>
    /// Coroutine form of the fade. It waits delay seconds, fades over 0.5 s and completes 0.6 s
    /// after the fade starts.
    /// </summary>
    public IEnumerator DisapperaGift(float delay)
    {
        yield return new WaitForSeconds(delay);

        startDis = true;
        var alpah = equipArea.GetComponent<TweenAlpha>();
        if (alpah != null)
        {
            UnityEngine.Object.Destroy(alpah);
        }
        alpah = equipArea.AddComponent<TweenAlpha>();
        alpah.from = 1;
        alpah.to = 0;
        alpah.duration = 0.5f;
        alpah.PlayForward();
        Invoke("PlayCompleted", 0.6f);
    }

    public void OpenCollider()
    {
        this.GetComponent<Collider>().enabled = true;
    }

    void PlayCompleted()
    {
        startDis = false;
        if (playCompleted != null)
        {
            playCompleted();
        }
    }
}
