/*
 * Looks up player-level and character-stage rows in the constant game data and keeps the current
 * player row. SetPlayerDataMaster must run before LevelUpPlayerData, because leveling up reads the
 * stored row's level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataManager : SingletonMonoBehaviour<DataManager>
{
    PlayerData _tmpData;
    public PlayerDataMaster _currentPlayerData;
    public long stageCount = 1;

    void Awake()
    {

    }

    public PlayerDataMaster SetPlayerDataMaster(int level)
    {
        // First throws InvalidOperationException when no row has this level, including a level-up
        // past the last row.
        _currentPlayerData = ConstGameData.getInstance().constdata.playerDataMasterList.First(c => c._level == level);
        return _currentPlayerData;
    }

    public void LevelUpPlayerData(int levelUpCount)
    {
        SetPlayerDataMaster(_currentPlayerData._level + levelUpCount);
    }

    public CharacterMaster GetCharacterData(string modelName)
    {
        return new CharacterMaster
        {
            _modelName = modelName
        };
    }
    public CharacterStageMaster GetCharacterData(int stageCount)
    {
        // Stages above 999 reuse row 999, so stageCount 1500 returns the stage-999 row.
        int characterMaxStage = Math.Min(999, stageCount);
        return ConstGameData.getInstance().constdata.characterStageMasterList.First(c => c._stage == characterMaxStage);
    }
}
