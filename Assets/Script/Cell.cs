/*
 * Holds one letter of a word grid and runs its reveal, coin and feedback animations with DOTween,
 * pooled effects and Timer callbacks. A letter arrives either through Animate, flying from
 * TextPreviewTrans, or through HintAnimate, riding a temporary parent from a given transform. Both
 * routes end in OnMoveToComplete and then OnScaleUpComplete, which settle scale and rotation and
 * show the answer colour. Coins are marked by ShowCoin; SetShown collects one and credits the
 * balance, while SetHintShown and ShowColorProgress drop it without credit. The pass-level shake
 * listener is added in Start and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EventUtil;

public class Cell : MonoBehaviour
{
        
    /// <summary>
    /// letter is the answer character; letterText stays blank until ShowText, ShowLetter_TestFunc
    /// or CellAssist writes it.
    /// </summary>
    [Header("基础参数")]
    public string letter;
    public Text letterText;                                      //格子里面的字母
    /// <summary>
    /// ShowColorProgress triggers the answer animation only on overlapping cells whose isMain is
    /// true.
    /// </summary>
    public bool isMain = true;
    /// <summary>
    /// Set by ShowText, Animate, both ShowHint overloads, SetShown and SetHintShown; nothing in
    /// this class sets it back to false.
    /// </summary>
    public bool isShown;                                         //是否已经显示

    /// <summary>
    /// Set by ShowCoin; SetShown credits a coin only while this is still true, then clears it, so
    /// one coin is credited at most once.
    /// </summary>
    public bool isCoin;                                          //是否有金币
    public bool hasButterfly;

    /// <summary>
    /// Also staggers coins: ShowStar waits 1 + cellIndex × delay seconds and GetCoin waits
    /// cellIndex × 0.1 seconds.
    /// </summary>
    public int cellIndex;//格子在该单词的序号
    public int lineIndex;//生成的时候记录个参数
    public int row;
    public int col;
    /// <summary>
    /// Pooled effects are scaled by _cellSize / 80, so a cell size of 40 gives effects at half
    /// size.
    /// </summary>
    public float _cellSize;
    public Image image;

    [Header("动画效果参数")]
    public Image star;
    public Sprite blackBoxSprite;
    public Sprite whiteBoxSprite;
    public Animator ani;
    private GameObject flyEffect;
    private GameObject downEffect;
    private GameObject multiDownEffect;
    public Image AnswerImage;
    public Image ShinkImage;
    public Image LastwordImage;
    private GameObject multiHintEffect;
    private GameObject specificEffect;
    private GameObject specificSelectEffect;
    public RectTransform coinImageRect;
    public RectTransform AnswerImageRect;
    public RectTransform ShinkImageRect;
    public RectTransform LastwordImageRect;
    public Transform TextPreviewTrans;
    public GameObject rubyFly;
    public Transform rubyBalance;
    public Transform flyMidTrans;
    public Animator AnswerImageAni;
    /// <summary>
    /// Empty means ShowColorProgress animates this cell itself; otherwise only the main cells in
    /// the list are animated.
    /// </summary>
    public List<Cell> overLappingCell = new List<Cell>();
    /// <summary>
    /// CellPunch snaps back here before each punch, so repeated punches start from the same place.
    /// </summary>
    public Vector3 originCellLocalPosition;
    /// <summary>
    /// Captured in HintAnimate and used as the target scale in Animate, OnMoveToComplete and
    /// OnScaleUpComplete.
    /// </summary>
    public Vector3 originLetterScale;
    private Vector3 originLetterRotation;
    /// <summary>
    /// Divided by 128 before use, so the letter lands -1/128 ≈ -0.0078 units below the cell centre.
    /// </summary>
    private const float letterTextOffset = -1f;
    /// <summary>
    /// Written only by the two-argument ShowHint; OnScaleUpComplete reads it to decide whether to
    /// play the down effect.
    /// </summary>
    private HintType _hintType;
    private Tweener letterTweener;
    /// <summary>
    /// SpecificClick does nothing unless EnterSpecificStatus has set this.
    /// </summary>
    private bool isSpecificStatus;

    void Start() {
        ShowLetter_TestFunc();

        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
    }

    #region 硬币掉落
    public void ShowCoin(float delay)
    {
        isCoin = true;
        StartCoroutine(ShowStar(cellIndex,delay));
    }

    /// <summary>
    /// Waits cellIndex × 0.1 s, so index 3 fires after 0.3 s and the coins of a word leave one
    /// after another.
    /// </summary>
    public IEnumerator GetCoin(int cellIndex)
    {
        yield return new WaitForSeconds(cellIndex * 0.1f);                                     //在每个格子有硬币的情况下和其在该单词中的位置决定
        star.gameObject.SetActive(false);

        //发射一个星星
        var go = Instantiate(rubyFly);
        go.transform.position = transform.position;
        go.transform.localScale = 0.5f * Vector3.one;

        // The flight takes 0.3 s while the DOScale below shrinks it to 0.2 in parallel; then it
        // shrinks to zero over 0.15 s and is destroyed.
        go.transform.DOMove(rubyBalance.position, 0.3f).OnComplete(() => 
        {
            go.transform.DOScale(Vector3.zero, 0.15f).OnComplete
            (
                () =>
                {
                    Destroy(go);
                }
            );  
        });

        go.transform.DOScale(0.2f * Vector3.one, 0.3f);

        // The credit is applied when the flight starts, not when it reaches rubyBalance.
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(1);
        Sound.instance.Play(Sound.Others.GetCoin);
    }
    #endregion

    void ShowLetter_TestFunc() {
        if (DevelopmentOnly.lettershown) {
            if (!string.IsNullOrEmpty(letter)) {
                letterText.text = letter;
                letterText.color = Color.green;
            }
        }
    }

    /// <summary>
    /// The animator is disabled and the rotation reset first, so the 15° punch on z over 3 s starts
    /// from the rest pose and is not overwritten by animation.
    /// </summary>
    void PassLevelShake() {
        ani.enabled = false;

        transform.localRotation = Quaternion.Euler(Vector3.zero);
        transform.DOPunchRotation(new Vector3(0f, 0f, 15f), 3f, 10, 1f).SetEase(Ease.InOutQuad);
    }

    void OnDestroy() {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
    }

    /// <summary>
    /// Marks the cell as part of the last word after the given delay, before the word is revealed.
    /// </summary>
    public void LastWordAnimate(float delay)
    {
        // The delay runs through Timer bound to this cell, and the image and sound appear together
        // when it ends.
        Timer.Schedule(this, delay, () =>
        {
            LastwordImage.gameObject.SetActive(true);
            Sound.instance.Play(Sound.Others.LastWord);
        });
    }

    public void HideLastWordImage()
    {
        LastwordImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fires both the answer image slider trigger and the cell's own grow trigger.
    /// </summary>
    public void DoSliderAnim()
    {
        AnswerImageAni.SetTrigger("ShowSlider");
        ani.SetTrigger("showbigger");
    }

    /// <summary>
    /// With index 2 and delay 0.2 the star appears after 1 + 2 × 0.2 = 1.4 s.
    /// </summary>
    IEnumerator ShowStar(int index,float delay)
    {
        yield return new WaitForSeconds(1f + (index * delay));                       //在每个格子有硬币的情况下和其在该单词中的位置决定
        star.gameObject.SetActive(true);
        Sound.instance.Play(Sound.Others.CoinWord);
    }

    /// <summary>
    /// After the show trigger, CellAssist may also fill in the answer when the console option is
    /// on.
    /// </summary>
    public void CellShowAni()
    {
        ani.SetTrigger("Show");
        CellAssist();
    }

    /// <summary>
    /// Colour starts at once, but the letter flight waits count × 0.1 s, so count 4 flies after 0.4
    /// s.
    /// </summary>
    public void AnswerAnimate( int count)
    {
        ShowColor();
        StartCoroutine(AnswerAnimateCor(count * 0.1f));
    }

    IEnumerator AnswerAnimateCor(float delay)
    {
        yield return new WaitForSeconds(delay);
        Animate();
    }

    /// <summary>
    /// Flies the letter from TextPreviewTrans through a point from CUtils.GetMiddlePoint to just
    /// below the cell centre along a 0.2 s Catmull-Rom path, scaling to originLetterScale.
    /// </summary>
    public void Animate()
    {
        isShown = true;

        var startPos = TextPreviewTrans.position;
        letterText.color = Color.white;

        var midPos = CUtils.GetMiddlePoint(startPos, transform.position, -0.3f);

        Vector3[] ways = new[] { startPos, midPos, transform.position + new Vector3(0, letterTextOffset / 128f, 0) };

        ShowText();
        // The letter leaves the cell during the flight and is reparented to the cell in
        // OnMoveToComplete.
        letterText.transform.SetParent(flyMidTrans);
        letterText.transform.position = startPos;
        letterText.transform.localScale = TextPreviewTrans.localScale;
        letterText.transform.DOPath(ways, 0.2f, PathType.CatmullRom,PathMode.Full3D).OnComplete(OnMoveToComplete);
        letterText.transform.DOScale(originLetterScale, 0.2f);
    }

    /// <summary>
    /// Shared ending of Animate and HintAnimate: rotates back to originLetterRotation, grows to
    /// 1.5× over 0.2 s, then OnScaleUpComplete; colour follows 0.1 s later.
    /// </summary>
    void OnMoveToComplete() {
        letterText.transform.SetParent(transform);
        letterText.transform.DORotate(originLetterRotation, 0.1f);
        letterText.transform.SetParent(transform);
        letterText.transform.DOScale(originLetterScale * 1.5f, 0.2f).OnComplete(OnScaleUpComplete);

        Timer.Schedule(this, 0.1f, () => {
            ShowColor();
        });
    }

    /// <summary>
    /// Shrinks back to originLetterScale and disables the letter's Animator; for NormalHint a
    /// pooled down effect plays for 0.5 s, and the null check recycles it once.
    /// </summary>
    void OnScaleUpComplete() {
        letterText.transform.DOScale(originLetterScale, 0.2f);
        letterText.GetComponent<Animator>().enabled = false;

        if (_hintType == HintType.NormalHint) {
            downEffect = ObjectPool.instance.HintDownEffectPool.Allocate();
            downEffect.SetActive(true);
            downEffect.transform.SetParent(transform);
            downEffect.transform.localPosition = Vector3.zero;
            Timer.Schedule(this, 0.5f, () => {
                if (downEffect != null) {
                    ObjectPool.instance.HintDownEffectPool.Recycle(downEffect);
                    downEffect = null;
                }
            });
        }
    }

    /// <summary>
    /// Leaves _hintType as it was; isShown is set at once although the animation starts 0.2 s
    /// later.
    /// </summary>
    public void ShowHint(Transform _trans) {
        StartCoroutine(HintAnimate(_trans, HintType.NormalHint));

        isShown = true;
    }

    public void ShowHint(Transform _trans,HintType type){
        _hintType = type;
        StartCoroutine(HintAnimate(_trans, type));

        isShown = true;
    }

    public void EnterSpecificStatus()
    {
        isSpecificStatus = true;
        ActiveSpecificEffect(true);
    }

    /// <summary>
    /// True allocates a new pooled effect on every call; false recycles only when one is held and
    /// clears the reference.
    /// </summary>
    public void ActiveSpecificEffect(bool active)
    {
        if (active)
        {
            specificEffect = ObjectPool.instance.SpecificNormalEffectPool.Allocate();
            specificEffect.transform.SetParent(transform);
            specificEffect.transform.localPosition = Vector3.zero;
            specificEffect.transform.localScale = Vector3.one * (_cellSize / 80);
            specificEffect.SetActive(active);
        }
        else if (specificEffect != null)
        {
            Debug.LogError("set effect unactive");
            ObjectPool.instance.SpecificNormalEffectPool.Recycle(specificEffect);
            specificEffect = null;
        }
    }

    public void ExitSpecificHintStatus()
    {
        isSpecificStatus = false;
        ActiveSpecificEffect(false);
    }

    /// <summary>
    /// Forwards the cell to the specific hint skill only in specific status; on absolute level 4 it
    /// also raises SelectACell.
    /// </summary>
    public void SpecificClick()
    {
        if (isSpecificStatus)
        {
            LevelMaster.instance.gamePtr._skillManager._specificHint.SpecificHintSelect(this);

            if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel == 4)
            {
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SelectACell);
            }
        }
    }

    /// <summary>
    /// Records the letter's scale and rotation before changing them, then rides the letter flipped
    /// -180° at double size on a temporary parent from the midpoint to the cell in 0.3 s, while it
    /// turns upright and grows to 1.2×.
    /// </summary>
    public IEnumerator HintAnimate(Transform _trans, HintType type = HintType.NormalHint) {
        yield return new WaitForSeconds(0.2f);

        Vector3 startPos = _trans.position;
        letterText.color = Color.white;

        originLetterScale = letterText.transform.localScale;
        originLetterRotation = letterText.transform.localEulerAngles;

        Vector3 midPos = CUtils.GetMiddlePoint(startPos, transform.position, -0.3f);
        // The path starts at midPos because toGo is placed there before moving.
        Vector3[] ways = new[] { midPos,transform.position +  new Vector3(0f, letterTextOffset / 128f, 0)};

        ShowText();

        // toGo is destroyed by the 0.8 s timer, after the 0.3 s path whose completion moves the
        // letter back under the cell.
        GameObject toGo = new GameObject("toGO");
        var toGoTrans = toGo.transform;
        toGoTrans.SetParent(transform);
        toGoTrans.localScale = Vector3.one;
        toGoTrans.position = midPos;

        letterText.transform.SetParent(toGoTrans);
        letterText.transform.position = toGoTrans.position;
        letterText.transform.DORotate(new Vector3(0, 0, -180), 0f);
        letterText.transform.localScale = Vector3.one * 2;

        toGo.transform.DOPath(ways, 0.3f, PathType.Linear, PathMode.Full3D).OnComplete(OnMoveToComplete);

        GameObject tempEffectGo;
        // Non-normal hints use the multi-hint effect plus a down effect sized to the cell; a
        // normal hint uses the fly-trail effect.
        if (type != HintType.NormalHint)
        {
            multiHintEffect = ObjectPool.instance.MultiHintEffectPool.Allocate();
            multiHintEffect.SetActive(true);
            tempEffectGo = multiHintEffect;

            multiDownEffect = ObjectPool.instance.MultiHintDownEffectPool.Allocate();
            multiDownEffect.transform.SetParent(transform);
            multiDownEffect.transform.localPosition = Vector3.zero;
            multiDownEffect.transform.localScale = Vector3.one * (_cellSize / 80);
            multiDownEffect.SetActive(true);
        }else{
            flyEffect = ObjectPool.instance.HintFlyTrailEffectPool.Allocate();
            flyEffect.SetActive(true);
            tempEffectGo = flyEffect;
        }

        // The effect is moved back under the cell and hidden before Destroy(toGo), since
        // destroying a parent also destroys its children and the pooled object must survive to be
        // recycled.
        Timer.Schedule(this, 0.8f, () => {
            if (tempEffectGo != null) {
                tempEffectGo.transform.SetParent(transform);
                tempEffectGo.SetActive(false);
            }
            if (tempEffectGo != null) {
                if (type != HintType.NormalHint)
                {
                    ObjectPool.instance.MultiHintEffectPool.Recycle(tempEffectGo);
                    multiHintEffect = null;
                    if (multiDownEffect != null)
                    {
                        ObjectPool.instance.MultiHintDownEffectPool.Recycle(multiDownEffect);
                        multiDownEffect = null;
                    }
                }
                else
                {
                    ObjectPool.instance.HintFlyTrailEffectPool.Recycle(tempEffectGo);
                    flyEffect = null;
                }
                tempEffectGo = null;
            }
            Destroy(toGo);
        });

        letterText.transform.DOScale(originLetterScale * 1.2f, 0.3f);
        letterTweener = letterText.transform.DORotate(new Vector3(0, 0, 0), 0.3f);
        

        // Attaching the effect to toGo makes it follow the letter, placed 100 units back on local
        // z.
        tempEffectGo.SetActive(true);
        tempEffectGo.transform.position = transform.position;
        tempEffectGo.transform.SetParent(toGoTrans);
        tempEffectGo.transform.localPosition = Vector3.zero - new Vector3(0, 0, 100);
        tempEffectGo.transform.localScale = Vector3.one;
    }

    #region 直接赋值
    /// <summary>
    /// Collects a pending coin through GetCoin, staggered by cellIndex.
    /// </summary>
    public void SetShown(int cellIndex = 0)
    {
        isShown = true;
        if (isCoin){
            isCoin = false;
            StartCoroutine(GetCoin(cellIndex));                //格子已经显示的情况下, 这里设置为有硬币的话就显示金币特效
        }
    }

    /// <summary>
    /// Drops a pending coin without crediting it, hiding the star.
    /// </summary>
    public void SetHintShown()
    {
        isShown = true;
        if (isCoin){
            isCoin = false;
            star.gameObject.SetActive(false);             //有硬币的话直接隐藏金币
        }
    }
    public void ShowText()
    {
        isShown = true;
        letterText.text = letter;
    }

    public void HideText() {
        letterText.text = string.Empty;
    }

    /// <summary>
    /// Clears any coin without credit and animates either this cell or the main overlapping cells,
    /// never both.
    /// </summary>
    public void ShowColorProgress()
    {
        if (overLappingCell.Count == 0)
        {
            AnswerImageAni.SetTrigger("Show");
        }
        else
        {
            for (int i = 0; i < overLappingCell.Count; i++)
            {
                if (overLappingCell[i].isMain)
                {
                    overLappingCell[i].AnswerImageAni.SetTrigger("Show");
                }
                
            }
        }

        isCoin = false;
        star.gameObject.SetActive(false);
        letterText.DOColor(Color.white, 0.5f);
    }

    public void ShowColor()
    {
        AnswerImageAni.SetTrigger("Show");
        letterText.DOColor(Color.white, 0.5f);
    }
    #endregion

    /// <summary>
    /// Punches 5 units along x or y for 1 s with vibrato 10, snapping to whole values.
    /// </summary>
    public void CellPunch(bool isHorizontal = true){
        transform.localPosition = originCellLocalPosition;
        if (isHorizontal)
            transform.DOPunchPosition(new Vector3(5f, 0f, 0f), 1f, 10, 1f, true);
        else
            transform.DOPunchPosition(new Vector3(0f, 5f, 0f), 1f, 10, 1f, true);
    }

    /// <summary>
    /// Reveals the letter in green only when ConsoleManager's ShowAssistAnswer is on.
    /// </summary>
    void CellAssist()
    {
        if (ConsoleManager._instacne.ShowAssistAnswer){
            letterText.text = letter;
            letterText.color = Color.green;
        }
    }
}
