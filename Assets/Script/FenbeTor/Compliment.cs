/*
 * Shows compliment text packs in rotation. On the final level or in daily mode it also animates
 * combo score popups that rise, fade and fly to the score display. Each popup adds its score on
 * landing and lowers a pending counter; when the counter reaches zero it raises ComboScoreAdded,
 * which ClassicGame waits for before opening its win dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace FenbeTor
{
    public class Compliment : MonoBehaviour
    {
        //通用词
        public List<complimentPack> complimentPackList;
        //当前词组
        public complimentPack currentPack;

        public AddScoreSprite addScoreSprite;
        public Sprite[] comboNumSpritesList;

        public ScorePack scorePack;

        //积分上浮的父节点
        public Transform addScoreParentTrans;
        public Transform scoreFlowerTrans;


        /// <summary>
        /// Popups started but not yet landed.
        /// </summary>
        private int addScoreCount;//积分升起的个数

        public void Show(int correctTimes) {
            // Packs cycle round-robin: the current pack is reset and appended, then the head of
            // the list is taken. With [A,B,C], the first call shows A and leaves [B,C]; the next
            // appends A and shows B, leaving [C,A]. An empty list does nothing, so with a single
            // pack only the first call shows it.
            if (complimentPackList.Count > 0) {
                if (currentPack != null) {
                    currentPack.ResetComppack();
                    complimentPackList.Add(currentPack);
                }
                currentPack = complimentPackList[0];
                complimentPackList.Remove(currentPack);
                currentPack.Show(correctTimes);
            }
        }

        #region 计分板升起
        /// <summary>
        /// A popup only runs on the final level or in daily mode; the counter counts the popups
        /// that run.
        /// </summary>
        public void showComboNum(int correcTimes) {
            if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel() || AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
            {
                addScoreCount++;
                StartCoroutine(ShowComboNum(correcTimes));
            }
        }

        IEnumerator ShowComboNum(int correcTimes) {
            yield return new WaitForSeconds(0.8f);
            // Score is correcTimes minus one, capped at 6, and selects sprite score−1: 3 correct
            // gives score 2 and sprite 1; 9 gives score 6 and sprite 5.
            int score = correcTimes - 1;
            if (score > 6) {
                score = 6;
            }
            Sound.instance.Play(Sound.Others.AddScore);
            var go = Instantiate(addScoreSprite, addScoreParentTrans);
            var sr = go.GetImage();
            var tf = go.transform;
            tf.localPosition = Vector3.zero;
            sr.sprite = comboNumSpritesList[score - 1];
            //播放动画
            tf.DOScale(1f, 0.3f);
            // Each move target reads localPosition when its tween is created, so the steps add 64,
            // then 12.8, then 51.2 from wherever the previous step ended.
            tf.DOLocalMoveY(tf.localPosition.y + 64f, 0.3f).SetEase(Ease.Linear);
            sr.DOFade(1, 0.3f).OnComplete(() => {
                //播放
                tf.DOScale(1.1f, 0.3f);
                tf.DOLocalMoveY(tf.localPosition.y + 12.8f, 0.3f).SetEase(Ease.Linear).OnComplete(() => {
                    tf.DOLocalMoveY(tf.localPosition.y + 51.2f, 0.3f).SetEase(Ease.Linear);
                    sr.DOFade(0, 0.3f).OnComplete(() => {
                        //飞向计分板，结束
                        tf.DOScale(0.4f, 0.5f);
                        tf.DOMove(scoreFlowerTrans.position, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                            scorePack.PackScale();
                            PlayerScore.comboword(score);
                            addScoreCount--;
                            // Fires only once every pending popup has landed, so overlapping
                            // combos raise the event a single time, after the last one.
                            if (addScoreCount <= 0) {
                                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ComboScoreAdded);
                            }
                            StartCoroutine(go.DestroySelf());
                            Sound.instance.Play(Sound.Others.ScoreGet);
                        });
                    });
                });
            });
        }
        #endregion
    }
}
