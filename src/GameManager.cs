public class GameManager
{
    public static GameManager Instance = new GameManager();
    public int EnemydeadCount;
    public int maxEnemies;
    public bool rewardvideo;
    public bool rewardvideoresume;

    GameManager()
    {
        // GameLogic.Update reads this to resume the game and revive the player.
        ConsoliAds.onRewardedVideoAdCompletedEvent += () => rewardvideo = true;
    }
}
