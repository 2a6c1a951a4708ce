/*
 * A serializable record of hostages saved and enemies killed per level, sized for five levels.
 * JsonUtility writes its public arrays and the SerializeField weapon count. Its constructors build
 * an empty record, a copy, or a record holding one level's numbers.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    [SerializeField]
    private int _numberOfUnlockableWeapons = 0;
    public int[] numberOfHostagesSaved;
    public int[] numberOfEnemiesKilled;

    private int numberOfLevels = 5;
    
    public bool[] weapons;
    public PlayerData()
    {
        numberOfEnemiesKilled = new int[numberOfLevels];
        numberOfHostagesSaved = new int[numberOfLevels];
        for (int i = 0; i < numberOfLevels; i++)
        {
            numberOfEnemiesKilled[i] = 0;
            numberOfHostagesSaved[i] = 0;
        }
    }
    /// <summary>
    /// Copies the five entries of each array into new arrays, so later changes to the source do not
    /// reach the copy; the weapons array and the weapon count keep their defaults.
    /// </summary>
    public PlayerData(PlayerData data)
    {
        numberOfEnemiesKilled = new int[numberOfLevels];
        numberOfHostagesSaved = new int[numberOfLevels];
        for (int i = 0; i < numberOfLevels; i++)
        {
            numberOfEnemiesKilled[i] = data.numberOfEnemiesKilled[i];
            numberOfHostagesSaved[i] = data.numberOfHostagesSaved[i];
        }

    }
    public PlayerData(int level, int savedHostages, int killedEnemies)
    {

        numberOfEnemiesKilled = new int[numberOfLevels];
        numberOfHostagesSaved = new int[numberOfLevels];
        for (int i = 0; i < numberOfLevels; i++)
        {
            numberOfEnemiesKilled[i] = 0;
            numberOfHostagesSaved[i] = 0;
        }

        // level must be 0 to 4; only that slot gets the given numbers, and every other level stays
        // 0.
        numberOfHostagesSaved[level] = savedHostages;
        numberOfEnemiesKilled[level] = killedEnemies;
    }

    public int GetTotalHostages()
    {
        int totalHostages = 0;

        // Sums all five levels; e.g. saved counts {2,0,3,0,1} give 6.
        for(int i = 0; i < numberOfLevels; i++)
        {
            totalHostages += numberOfHostagesSaved[i];
        }

        return totalHostages;
    }
}
