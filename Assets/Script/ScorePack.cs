/*
 * Plays the level-win sequence around a flower pack. TriggerWinAni pulses the pack, then runs
 * TotalAniCor. TotalAniCor starts the flower animation, shakes items, flies one flower along a
 * DOTween path and spawns particles. After the flight ends it streams five small flowers to the
 * score target and resets PlayerScore.Playerscore. Flowers come from FlyFlowerPool and are
 * destroyed when their tweens end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using EventUtil;


public class ScorePack : MonoBehaviour
{
    public Animator flowerAni;
    public Transform flower;
    public Transform flyFlowerTarget;
    public Transform flowerTarget;
    public Transform dailyFlowerTarget;
    public DOTweenPath path;
    public FlyFlowerPool _flyFlowerPool;
    public GameObject WinParticle;
    private Vector3 originPos;
    private List<Vector3> flyFlowerList;
    public AnimationCurve flyCurve;


    void Start()
    {
        originPos = flower.localPosition;
    }

    public void PackScale()
    {
        transform.DOScale(1.2f, 0.2f).OnComplete(() =>
        {
            transform.DOScale(1, 0.3f);
        });
    }

    public void TriggerWinAni()
    {

        transform.DOScale(1.2f, 0.2f).OnComplete(() =>
        {
            transform.DOScale(1, 0.3f).OnComplete(() =>
            {
                // Starts the sequence only after the 0.5 s pulse has finished.
                StartCoroutine(TotalAniCor());
            });
        });

    }

    public void ResetPack()
    {
        transform.localScale = Vector3.one;

        SetFlowerAni(false);

    }

    private IEnumerator TotalAniCor()
    {
        SetFlowerAni(true);

        // Timeline: the flower flight starts at 0.3 s and lasts 3 s, and its fade ends 0.5 s later
        // at 3.8 s, which is when AddScore starts (0.3 + 0.2 + 3.3).
        yield return new WaitForSeconds(0.3f);

        ItemsShake();


        FlowerFly();

        yield return new WaitForSeconds(0.2f);

        ParticleStart();

        yield return new WaitForSeconds(0.2f + 3.1f);
            
        StartCoroutine(AddScore());

        // Runs as soon as AddScore reaches its first wait, so after the first small flower has
        // launched.
        PlayerScore.Playerscore = 0;
    }

    public void SetFlowerAni(bool show)
    {
        if (flowerAni == null)
            return;

        // Resetting the opposite trigger keeps a pending earlier trigger from firing after this
        // one.
        if (show)
        {
            flowerAni.ResetTrigger("Stop");
            flowerAni.SetTrigger("Show");
        }
        else
        {
            flowerAni.ResetTrigger("Show");
            flowerAni.SetTrigger("Stop");
        }
    }


    private void FlowerFly()
    {
        var go = _flyFlowerPool.GetFlyFlower();
        go.transform.position = flower.transform.position;
        go.GetComponent<SpriteRenderer>().DOFade(1, 0.2f);
        // Works on a copy of the path's waypoints with the ends moved to the flower and the fly
        // target; the path needs at least one waypoint.
        flyFlowerList = path.wps;
        Vector3[] temp = flyFlowerList.ToArray();
        temp[0] = flower.position;
        temp[temp.Length - 1] = flyFlowerTarget.position;

        go.transform.DOPath(temp, 3f, PathType.CatmullRom, PathMode.Full3D).SetEase(flyCurve).OnComplete(delegate ()
        {
            go.transform.DOScale(0.4f, 0.5f);
            go.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() =>
            {
                GameObject.Destroy(go);
            });
            Sound.instance.Play(Sound.Others.WinScoreFlowerSound);
        });


        // Rotation and shrink run over the same 3 s as the path.
        go.transform.DORotate(new Vector3(0, 0, 160), 3f, RotateMode.FastBeyond360);
        go.transform.DOScale(0.7f, 3f).OnComplete(() =>
        {

        });
    }

    private IEnumerator AddScore()
    {
        // Classic mode flies to flowerTarget. Every other game mode flies to dailyFlowerTarget.
        Transform target;
        if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Classic)
        {
            target = flowerTarget;
        }
        else
        {
            target = dailyFlowerTarget;
        }

        Vector3 middlePoint = CUtils.GetMiddlePoint(transform.position, target.position, -0.4f);

        Vector3[] wayPoints = new Vector3[] {
            flower.transform.position,
            middlePoint,
            target.position
        };

        // Five flowers, 0.15 s apart, each 0.5 s long: the last starts at 0.6 s and lands at 1.1
        // s.
        for (int i = 0; i < 5; i++)
        {
            var gameObj = _flyFlowerPool.GetFlyFlower();
            gameObj.transform.localScale = Vector3.one * 0.5f;
            // A zero-length fade sets full opacity at once.
            gameObj.GetComponent<SpriteRenderer>().DOFade(1, 0f);
            gameObj.transform.position = wayPoints[0];
            Sound.instance.Play(Sound.Others.GetCoin);

            gameObj.transform.DOPath(wayPoints, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                GameObject.Destroy(gameObj);
            });
            gameObj.transform.DOScale(0.6f, 0.5f);
            gameObj.transform.DORotate(new Vector3(0, 0, 360f), 0.5f);
            yield return new WaitForSeconds(0.15f);
        }
    }

    private void ParticleStart()
    {
        // Spawned at the prefab's own position and not destroyed here.
        GameObject.Instantiate(WinParticle);
    }

    private void ItemsShake()
    {
        // Listeners of PassLevelItemShake do the shaking.
        EventDispatcher.TriggerEvent(GlobalEvents.PassLevelItemShake);
        Sound.instance.Play(Sound.Others.WinShakeScreen);
        Sound.instance.Play(Sound.Others.LevelWin);
    }
}
