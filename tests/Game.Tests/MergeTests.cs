using System.Linq;
using BrataRen.MergeDragons;
using Xunit;

// Issue 13: drag and drop on the board, the merge, its points.
public class MergeTests
{
    static string Board => string.Join(";", Singleton<Board>.Instance.GetAllObjects().OrderBy(o => o.Cell.X).ThenBy(o => o.Cell.Y).Select(o => o.m_prefabName + "@" + o.Cell.X + "," + o.Cell.Y));

    // The camp from a save of the test's own: "prefab@x,y;..." with these points.
    static void EnterCamp(string objects, int points = 0)
    {
        Harness.Start();
        GGSaveLoad.localManager.Write("Levels/Level_Home.json", Newtonsoft.Json.JsonConvert.SerializeObject(new SaveData_Level
        {
            m_levelID = "Level_Home", m_mapVersion = 1, m_points = points,
            m_objects = objects.Split(';').Select(o => o.Split('@', ',')).Select(o => new SaveData_LevelObject { m_prefabName = o[0], m_x = int.Parse(o[1]), m_y = int.Parse(o[2]) }).ToList(),
        }));
        Game.Instance.LoadLevel("Level_Home");
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel && Game.Instance.CurrentLevel.State == LevelStateID.Playing);
    }

    [Fact]
    public void ThreeLifeOrbsDraggedTogetherMergeIntoAClusterThatIsDiscoveredAndWinsTheFirstLevel()
    {
        Harness.Start();
        Harness.Run("click Level_Start_1\nclick Level_Start_1");
        Harness.RunUntil(() => Game.GameState == GameStateID.InLevel && Game.Instance.CurrentLevel.State == LevelStateID.Playing);
        Harness.Run("drag 2,2 2,0\ndrag 4,2 2,0");
        Assert.Equal("Life_Orb_1_Root@2,0;Life_Orb_1_Root@3,2;Life_Orb_1_Root@4,2", Board);
        Assert.Contains("Life_Orb_1_Root back to (4,2)", Harness.Log.ToString());

        Harness.Run("drag 2,0 3,1");
        Assert.Equal("Life_Orb_2_Root@3,1", Board);
        Assert.Contains("Discovered Life Orb Cluster!", Harness.Log.ToString());
        Assert.True(Game.Instance.CurrentLevel.Points > 0);
        Harness.RunUntil(() => LevelDataManager.LevelData["Level_Start_1"].EverCompleted);
        Harness.NoErrors();
    }

    [Theory]
    // Four: three merge in the drop cell, the farthest stays; two alike make no merge; nor three without a recipe.
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@4,3;Fruit_Grapes@5,2", "5,2 5,3", true, false, "Fruit_Grapes@2,3;Fruit_Raspberry@5,3")]
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@4,3", "4,3 3,3", true, false, "Fruit_Grapes@2,3;Fruit_Grapes@3,3")]
    [InlineData("Fruit_Watermelon@2,3;Fruit_Watermelon@3,3;Fruit_Watermelon@5,3", "5,3 4,3", true, false, "Fruit_Watermelon@2,3;Fruit_Watermelon@3,3;Fruit_Watermelon@4,3")]
    // Dropped on another kind, or on a like object without enough others: back to its cell; fog sends it back too.
    [InlineData("Fruit_Grapes@2,3;Fruit_Pear@4,3", "4,3 2,3", true, false, "Fruit_Grapes@2,3;Fruit_Pear@4,3")]
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@4,3", "4,3 2,3", true, false, "Fruit_Grapes@2,3;Fruit_Grapes@4,3")]
    [InlineData("Fruit_Grapes@2,3", "2,3 0,1", true, false, "Fruit_Grapes@2,3")]
    // A made raspberry merges on with two raspberries, unless the camp's chain reactions are off.
    [InlineData("Fruit_Raspberry@2,2;Fruit_Raspberry@3,2;Fruit_Grapes@4,3;Fruit_Grapes@5,3;Fruit_Grapes@5,4", "5,4 4,2", true, false, "Fruit_Banana@4,2")]
    [InlineData("Fruit_Raspberry@2,2;Fruit_Raspberry@3,2;Fruit_Grapes@4,3;Fruit_Grapes@5,3;Fruit_Grapes@5,4", "5,4 4,2", false, false, "Fruit_Raspberry@2,2;Fruit_Raspberry@3,2;Fruit_Raspberry@4,2")]
    // Six dropped onto one of them: both outputs land in the group's cells, the drop cell first.
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@4,3;Fruit_Grapes@5,3;Fruit_Grapes@6,3;Fruit_Grapes@3,0", "3,0 6,3", false, false, "Fruit_Raspberry@5,3;Fruit_Raspberry@6,3")]
    // With overlap required, a drop beside them lands without merging; a drop onto one merges.
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@5,3", "5,3 4,3", true, true, "Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@4,3")]
    [InlineData("Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@5,3", "5,3 3,3", true, true, "Fruit_Raspberry@3,3")]
    public void ADropMergesThreeOrMoreLikeObjectsWithARecipeOnePerThree(string objects, string drag, bool chainReactions, bool overlap, string after)
    {
        EnterCamp(objects);
        Game.CampAllowChainReactions = chainReactions;
        Game.CampMergeRequiresOverlapToInitiate = overlap;
        Harness.Run("drag " + drag);
        Assert.Equal(after, Board);
        Harness.NoErrors();
    }

    [Fact]
    public void CampMergesAddPointsThatAreSavedAndSentAsTheHighScoreAndMergedAlarmsSetTheSleepReduction()
    {
        EnterCamp("Fruit_Grapes@2,3;Fruit_Grapes@3,3;Fruit_Grapes@5,3;Alarm_Bonus_1@4,4;Alarm_Bonus_1@6,4;Alarm_Bonus_1@7,4", 100);
        GGServices.GetFriendService().SetProfileInfo("Hearth", "", null, null);
        Harness.Run("drag 5,3 4,3");
        int points = Game.Instance.CurrentLevel.Points;
        // A raspberry is second in its chain: 3 x 1.8 points, doubled as bonus points.
        Assert.Contains(points, new[] { 105, 110 });
        Harness.Run("drag 4,4 5,4");
        Assert.Equal(50, GGAlarmClockManager.GetSleepReduction());
        Assert.True(Game.Instance.CurrentLevel.Points > points);

        points = Game.Instance.CurrentLevel.Points;
        Singleton<InLevel_UIEventHandler>.Instance.Event_WorldMapButtonClicked();
        Harness.RunUntil(() => Game.GameState == GameStateID.WorldMap);
        Assert.Equal(points, GGSaveLoad.LoadLevel("Level_Home").m_points);
        Assert.Equal(points, GGServices.GetFriendService().GetMyUserModel().Score);
        Harness.NoErrors();
    }
}
