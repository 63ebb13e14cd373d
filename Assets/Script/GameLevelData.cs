/*
 * Holds the data of one level. It looks up a GameLevel from the data manager by world coordinates,
 * daily index or butterfly index, then copies its fields. Answers and extra words arrive encrypted
 * as '|'-separated text, and layouts as encrypted JSON, so each passes through
 * DESEncrypt.DesDecrypt before being split or deserialized. Butterfly levels also set a move limit
 * and item layout but not a cell type. The regular path sets the cell type and leaves moves and
 * item layout as they were.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
//改造蝴蝶飞舞，需要支持额外单词需求，使用json多带点信息吧
public class GameLevelData
{
    //当前文字
    private string m_word;
    public string word
    {
        get { return m_word; }
    }
    //当前关卡的答案
    private List<string> m_answerList;
    public List<string> answerList
    {
        get { return m_answerList; }
    }
    //答案布局
    private AnswerLayout m_answerLayout;
    public AnswerLayout answerLayout
    {
        get { return m_answerLayout; }
    }

    //额外的单词
    private List<string> m_extraWordList;
    public List<string> extraWordList
    {
        get { return m_extraWordList; }
    }
    //移动次数限制
    private int m_moves;
    public int moves
    {
        get { return m_moves; }
    }
    //物体布局
    private ItemLayout m_itemLayout;
    public ItemLayout itemLayout
    {
        get { return m_itemLayout; }
    }

    private int m_starTag;//对决赛用的
    public int starTag
    {
        get { return m_starTag; }
    }


    private int m_cellType;//副本模式下单关的藤子模式
    public int cellType
    {
        get { return m_cellType; }
    }

    public void LoadGameLevel(int world, int subWorld, int level)
    {
        GameLevel gameLevel = AppFacade.Instance.GetDataManager().GetGameLevel(world, subWorld, level);
        LoadData(gameLevel);
    }

    public void LoadGameLevel(int dailyLevel)
    {
        // Daily levels are looked up with world and sub-world fixed at 0, the same as butterfly
        // levels below.
        GameLevel gameLevel = AppFacade.Instance.GetDataManager().WordData.DailyWordInfo.GetGameLevel(0,0, dailyLevel);
        LoadData(gameLevel);
    }

    public void LoadButterFlyGameLevel(int levelindex)
    {
        GameLevel gameLevel = AppFacade.Instance.GetDataManager().WordData.ButterFlyWordInfo.GetGameLevel(0, 0, levelindex);
        LoadButterFlyGameData(gameLevel);
    }

    private void LoadData(GameLevel gameLevel)
    {
        m_word = gameLevel.word;
        m_answerList = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(gameLevel.answers), '|');
        // When validWords is empty the list is not reset; it keeps whatever an earlier load set,
        // or null if none did.
        if (gameLevel.validWords!=string.Empty)
        {
            m_extraWordList = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(gameLevel.validWords), '|');
            foreach (var item in m_extraWordList)
            {
                TalvoZa.Log.Error(item);
            }
        }
        m_answerLayout = JsonConvert.DeserializeObject<AnswerLayout>(DESEncrypt.DesDecrypt(gameLevel.answerLayout));
        m_cellType = gameLevel.cellType;
        m_starTag = gameLevel.StarTag;
    }
    private void LoadButterFlyGameData(GameLevel gameLevel)
    {
        m_word = gameLevel.word;
        m_answerList = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(gameLevel.answers), '|');
        if (gameLevel.validWords != string.Empty)
        {
            m_extraWordList = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(gameLevel.validWords), '|');
            foreach (var item in m_extraWordList)
            {
                TalvoZa.Log.Error(item);
            }
        }
        // A moves value of -1 leaves m_moves at its previous value, which is 0 on a fresh
        // instance.
        if (gameLevel.moves!=-1)
        {
            m_moves = gameLevel.moves;
        }
       
        // The item layout is optional; when it is null or empty, any previously loaded layout
        // stays.
        if (!string.IsNullOrEmpty(gameLevel.itemLayout))
        {
            m_itemLayout = JsonConvert.DeserializeObject<ItemLayout>(DESEncrypt.DesDecrypt(gameLevel.itemLayout));
        }
        
        m_answerLayout = JsonConvert.DeserializeObject<AnswerLayout>(DESEncrypt.DesDecrypt(gameLevel.answerLayout));
        m_starTag = gameLevel.StarTag;
    }
}
