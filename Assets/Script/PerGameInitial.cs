/// <summary>
/// Hooks of the classic game: one when a level has been set up, one for each new extra word.
/// </summary>
public static class PerGameInitial
{
    /// <summary>
    /// On level 1 the first-word guide opens, a second after the level is on screen, until the
    /// player has passed the level once.
    /// </summary>
    public static void GameBeginningCheck()
    {
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel == 1 && !CPlayerPrefs.GetBool("noviceguidance_firstlevel", false))
        {
            Timer.Schedule(LevelMaster.instance, 1f, () =>
            {
                LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.FirstWord);
            });
        }
    }

    /// <summary>
    /// A new extra word counts for the bonus-word quests.
    /// </summary>
    public static void FindExtraWord()
    {
        AppFacade.Instance.GetEventQuestManager().AddItemNum(Const.EventQuestType.BOUNS, 1);
    }
}
