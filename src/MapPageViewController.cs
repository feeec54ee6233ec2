/*
 * Runs the map intro and level selection. ShowAnim blocks input, cross-fades bg1 to bg2 behind a
 * white mask while the blur material tweens, then shows the choose buttons. A level tap plays
 * sounds and a particle, stores the level, and after 1.5 s loads it. While enabled, the view
 * listens for the content unlock message to unlock every button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class MapPageViewController : MonoBehaviour
{
    public Transform container;
    public Transform bg1;
    public Transform bg2;

    public SpriteRenderer maskWhite;
    public Material blurMat;
    /// <summary>
    /// Holds the chosen level between the click and the delayed load.
    /// </summary>
    int m_NextLv = 1;


    private void Awake()
    {
    }

    public void Init()
    {
    }

    
    public IEnumerator ShowAnim()
    {
        // Input stays blocked until the choose buttons appear at the end of the sequence.
        BlockLayer.Show("BlockLayer2");

        AudioManager.Instance.PlaySoundEffect("Vo/3");
        bg1.DOScale(Vector3.one*1.5f, 2).SetDelay(0.5f);
        this.bg2.transform.localScale = Vector3.one * 1.5f;

        yield return new WaitForSeconds(1.5f);

        // The view waits until the mask is fully white, so the bg1-to-bg2 swap below is hidden.
        yield return maskWhite.DOFade(1, 0.5f).WaitForCompletion();

        this.bg1.gameObject.SetActive(false);
        this.bg2.gameObject.SetActive(true);
        this.bg2.transform.DOScale(Vector3.one, 2);

        // Tweens blur from the current _TexSizeX down to 120 over 2 s; GetBlur reads only X, while
        // SetBlur keeps X and Y equal.
        DOTween.To(GetBlur, SetBlur, 120, 2);

        yield return maskWhite.DOFade(0, 0.5f).WaitForCompletion();

        MapPageManager.Instance.uiController.ShowChooseBtns();
        BlockLayer.Remove();
    }

    private void SetBlur(int blur)
    {
        blurMat.SetInt("_TexSizeX", blur);
        blurMat.SetInt("_TexSizeY", blur);
    }

    private int GetBlur()
    {
        return blurMat.GetInt("_TexSizeX");
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator DelayCallBack(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        if (callback !=null)
        {
            callback();
        }
    }

    public void OnSlimeClick(ToolIconButton btn)
    {
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        this.clickParticle.transform.position = btn.transform.position;
        this.clickParticle.Play();

        AudioManager.Instance.PlaySoundEffect("UI/level_button");
        // The level is the button's position among its siblings; indices 1 to 3 each get a voice
        // line, and other indices play none.
        var lv = btn.transform.GetSiblingIndex();
        m_NextLv = lv;
        if (lv == 1)
        {
            AudioManager.Instance.PlaySoundEffect("Vo/8_0");
        }
        else if (lv == 2)
        {
            AudioManager.Instance.PlaySoundEffect("Vo/8_1");
        }
        else if (lv==3)
        {
            AudioManager.Instance.PlaySoundEffect("Vo/8_2");
        }

        BlockLayer.Show("BlockLayer2");

        // The 1.5 s delay lets the voice and particle play before loading, with input still
        // blocked.
        StartCoroutine(DelayCallBack(1.5f, () =>
        {
            LoadNextLv();
        }));
    }


    void LoadNextLv()
    {
        // "Level1" is the default, so any value other than 2 or 3, such as 0, loads Level1.
        var nextLv = "Level1";
        if (m_NextLv==1)
        {
            nextLv = "Level1";
        }else if (m_NextLv==2)
        {
            nextLv = "Level2";
        }
        else if (m_NextLv == 3)
        {
            nextLv = "Level3";
        }

        var loading= Loading.Create(nextLv, 1);
        // The ad is tied to load start and skipped when ads were removed by purchase.
        loading.OnLoadStart += (Loading obj) =>
        {
            if (!PluginManager.Instance.IsAdRemovedByIAP)
            {
                PluginManager.Instance.adsPlugin.ShowAd(2722);
            }
        };
        BlockLayer.Remove();
    }

    public ParticleSystem clickParticle;


    void OnEnable()
    {
        // This subscription is paired with RemoveListener in OnDisable, so it is active only while
        // the view is enabled.
        Messenger.AddListener("event_unlock_content", UnlockToolsAndDecoras);
        // Blur is reset to 2048 on enable and disable, so each intro tweens from 2048 down to 120.
        SetBlur(2048);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("event_unlock_content", UnlockToolsAndDecoras);
        SetBlur(2048);
    }

    void UnlockToolsAndDecoras()
    {
        // Every ToolIconButton under the choose button parent is unlocked, including nested ones.
        var btns = MapPageManager.Instance.uiController.chooseBtnParent.GetComponentsInChildren<ToolIconButton>();
        foreach (var btn in btns)
        {
            btn.Unlock(true);
        }
    }


}
