/*
 * Shows and hides two combo background layers, a normal one and a max one, by tweening them
 * between a resting scale and 1.2 times that scale with DOTween. Start fits the resting scale to
 * the screen aspect ratio, parks both layers enlarged and hidden, and listens for leaving the game
 * canvas, which snaps them back to that hidden state. ShowComboBGEffect reveals the normal layer
 * for up to five correct answers and, above five, switches to the max layer through
 * ChangeToHighCombo.
 */
using DG.Tweening;
using EventUtil;
using System.Collections;
using UnityEngine;

public class ComboBGEffect : MonoBehaviour {
    public Transform BG_Combo;
    public Transform BG_Combo_max;

    private float bannerHeight;
    private float baseScreenScale = 1.77f;

    private Vector3 originLocalScale = Vector3.one;

    // Use this for initialization
    private void Start() {

        AdManager adManager = AppFacade.Instance.GetAdManager();
        bannerHeight = adManager.GetBannerHeight();
        // Height over width, e.g. 1920/1080 ≈ 1.778, is not below 1.77, so that screen takes the Y
        // branch: 0.565 × 1.778 ≈ 1.004; a ratio of 1.5 takes the X branch instead: -0.72 × 1.5 +
        // 2.28 = 1.2.
        float screenScale = (float)Screen.height / (float)Screen.width;
        
        // To adjust screen scale to baseScreenScale.
        if (screenScale < baseScreenScale) {
            BG_Combo.SetLocalScaleX(-0.72f * screenScale + 2.28f);
            BG_Combo_max.SetLocalScaleX(-0.72f * screenScale + 2.28f);
        } else {
            BG_Combo.SetLocalScaleY(0.565f * screenScale);
            BG_Combo_max.SetLocalScaleY(0.565f * screenScale);
        }
        // Captured after the aspect fix so every later tween returns to the adjusted size;
        // BG_Combo_max also uses this value, so both layers share one resting scale.
        originLocalScale = BG_Combo.localScale;

        // Starting at 1.2x makes each first show a shrink-in to the resting scale.
        BG_Combo_max.localScale = originLocalScale * 1.2f;
        BG_Combo.localScale = originLocalScale * 1.2f;

        EventDispatcher.AddEventListener(GlobalEvents.LeaveGameCanvas, OnLeaveGameCanvas);

        BG_Combo.gameObject.SetActive(false);
        BG_Combo_max.gameObject.SetActive(false);
    }

    private void OnDestroy() {
        EventDispatcher.RemoveEventListener(GlobalEvents.LeaveGameCanvas, OnLeaveGameCanvas);
    }

    private void OnShowComboBGEffect(bool isShow, int correctTimes) {

        if (isShow) {           
            if (correctTimes > 5) {
                StartCoroutine(ChangeToHighCombo());
            } else {
                BG_Combo.gameObject.SetActive(true);
                BG_Combo.DOScale(originLocalScale, 0.8f);
            }
        } else {
            BG_Combo.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() => {
                BG_Combo.gameObject.SetActive(false);
            });
            BG_Combo_max.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() => {
                BG_Combo_max.gameObject.SetActive(false);
            });
        }
    }

    public void ShowComboBGEffect(bool isShow, int correctTimes) {

        if (isShow) {
            if (correctTimes > 5) {
                StartCoroutine(ChangeToHighCombo());
            } else {
                BG_Combo.gameObject.SetActive(true);
                BG_Combo.DOScale(originLocalScale, 0.8f);
            }
        } else {
            BG_Combo.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() => {
                BG_Combo.gameObject.SetActive(false);
            });
            BG_Combo_max.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() => {
                BG_Combo_max.gameObject.SetActive(false);
            });
        }
    }

    private void OnLeaveGameCanvas() {
        BG_Combo.localScale = originLocalScale * 1.2f;
        BG_Combo_max.localScale = originLocalScale * 1.2f;
        BG_Combo.gameObject.SetActive(false);
        BG_Combo_max.gameObject.SetActive(false);
    }

    /// <summary>
    /// 當combo次數大於5，顯示高CB
    /// </summary>
    private IEnumerator ChangeToHighCombo() {
        BG_Combo_max.gameObject.SetActive(true);
        BG_Combo_max.DOScale(originLocalScale, 0.8f);
        // Waiting the same 0.8 s as the tween lets the max layer arrive before the normal layer
        // grows out and is hidden.
        yield return new WaitForSeconds(0.8f);
        BG_Combo.DOScale(originLocalScale * 1.2f, 0.8f).OnComplete(() => {
            BG_Combo.gameObject.SetActive(false);
        });
    }
}
