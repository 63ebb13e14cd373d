/*
 * Config root: UserLevelMap pairs user levels with config names, and those names select rows in
 * ConfigRows.
 */
using UnityEngine;

public class UserLevelConfigData
{

    public UserLevelConfigPair[] UserLevelMap;

    public UserConfig[] ConfigRows;

    public ActivityData ActivityData;

}

public class UserLevelConfigPair
{
    public string UserLevel;

    public string ConfigName;
}
