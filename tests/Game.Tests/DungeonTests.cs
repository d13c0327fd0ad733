using System.Linq;
using AssetBundles.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Image = UnityEngine.UI.Image;

public class DungeonTests
{
    public DungeonTests()
    {
        GameStart.UseOwnDataFolder("DungeonTests");
    }

    static DrawnBelowData Data { get { return SaveGameManager.instance.drawnBelowData; } }

    static void EnterDungeon(float seconds = 3f)
    {
        SceneManager.LoadScene("DLCLoadingScreen");
        Runner.Run(seconds);
    }

    // Room0's door 1 leads to Room1's door 2 and back.
    static DoorTrigger TwoRooms()
    {
        DoorTrigger door = null;
        Runner.RegisterScene("Room0", () => door = DungeonScene.Door(1, new Vector3(10, 0, 0), "Room1", 2));
        Runner.RegisterScene("Room1", () => DungeonScene.Door(2, new Vector3(-10, 0, 0), "Room0", 1));
        EnterDungeon();
        return door;
    }

    // The death menu's Continue in the dungeon.
    static void Die()
    {
        DLCManager.instance.StartCoroutine(DLCManager.instance.OnContinueAfterDeath());
        Runner.Run(2f);
    }

    static T Part<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        T part = GameHost.Scenes.Child<T>(name, parent.transform);
        part.gameObject.SetActive(active);
        return part;
    }

    [Fact]
    public void TheDungeonLoadsTheSavedRoomWithThePlayerAndItsDrawings()
    {
        Runner.Reset();
        DungeonScene.Build();
        Data.lastRoom = "Room3";
        Data.lastSpawn = new Vector3(2, 0, 5).ToVector3Data();
        Data.lastHealth = 2;
        Data.roomDrawings["Room3"] = new[] { DrawingType.Leaf, DrawingType.Wire, DrawingType.Ice }.Select(t => DungeonScene.Drawing(t, 3)).ToList();
        TreeBehavior[] trees = null;
        Runner.RegisterScene("Room3", () => trees = new[] { 4, -30 }.Select(x =>
            new GameObject("Tree", typeof(Animator), typeof(AudioSource)) { transform = { position = new Vector3(x, 0, 0) } }.AddComponent<TreeBehavior>()).ToArray());

        EnterDungeon(0.5f);
        Assert.Equal("LOADING", DungeonScene.loading.bigLabel.text);
        Assert.Equal(0.01f, DungeonScene.loading.slider.value);
        Runner.Run(2.5f);
        Assert.Equal("Room3", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(2, 0, 5), Player.instance.transform.position);
        Assert.Equal(2f, Player.instance.health);
        Assert.Equal(new[] { true, false }, trees.Select(t => t.leavesOnTrunk));
        Assert.Single(DrawingManager.instance.wires.GetComponentsInChildren<WireDrawing>());
        Assert.Single(DrawingManager.instance.ice.GetComponentsInChildren<IceDrawing>());
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AFailedDownloadOffersRetryAndBack()
    {
        foreach (bool retry in new[] { true, false })
        {
            Runner.Reset();
            DungeonScene.Build();
            AssetBundleServer.offline = true;
            EnterDungeon();
            DLCLoadingScreen loading = DungeonScene.loading;
            Assert.Equal("SORRY", loading.bigLabel.text);
            Assert.True(loading.retryButton.gameObject.activeSelf && loading.backButton.gameObject.activeSelf);
            AssetBundleServer.offline = false;
            HudScene.Click((retry ? loading.retryButton : loading.backButton).GetComponent<UIButton>());
            Runner.Run(3f);
            Assert.Equal(retry ? "Room0" : "TitleScreen", SceneManager.GetActiveScene().name);
            Assert.Equal(retry, DLCManager.instance.isDLC);
        }
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void WalkingIntoADoorSavesTheRoomAndLoadsTheNextAndDeathRestartsAHardcoreRun()
    {
        Runner.Reset();
        DungeonScene.Build();
        DoorTrigger door = TwoRooms();
        Player.instance.health = 2.5f;
        DrawingManager.instance.NewWire().LoadDrawing(DungeonScene.Drawing(DrawingType.Wire, 0), false);
        Data.roomsVisited.AddRange(Enumerable.Range(2, 20).Select(i => "Room" + i));
        Assert.Equal(new[] { MusicQueue.DLCHorrorPad, MusicQueue.DLCXylo }, DungeonScene.Heard());
        Player.instance.transform.position = new Vector3(9, 0, 0);
        Runner.Run(0.1f);
        Assert.False(door.trigger.enabled);
        Runner.Run(6f);

        Assert.Equal("Room1", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { MusicQueue.DLCXylo, MusicQueue.DLCOrgan, MusicQueue.DLCLowStrings }, DungeonScene.Heard());
        Assert.Single(Data.roomDrawings["Room0"]);
        Assert.Equal(new[] { new Vector3(-10, 0, -4), new Vector3(-10, 0, -4) }, new[] { Player.instance.transform.position, Data.lastSpawn.ToVector3() });
        Assert.Equal(2.5f, Data.lastHealth);
        Assert.Contains("\"lastRoom\":\"Room1\"", PlayerPrefs.GetString(SaveGameManager.drawnBelowDataKey));
        Assert.Contains(GameAchievement.DrawnBelowAllMap, SaveGameManager.instance.saveData.collectedAchievements);
        Assert.True(Object.FindObjectsOfType<DoorTrigger>().Single().trigger.enabled);

        Die(); // a hardcore run (the free one) starts again in Room0, from above
        Assert.Equal("Room0", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(0, 30, 0), Player.instance.transform.position);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void FinishedPuzzlesAndUnlockedDoorsAreSavedOnceAndStayWhenAnOwnedRunReloadsTheRoom()
    {
        Runner.Reset();
        Steamworks.StandIn.SteamState.OwnDlc(DLCManager.drawnBelowDLCAppID);
        DungeonScene.Build();
        DestroyIfCompleted puzzle = null;
        DestroyIfNotCompleted reward = null;
        DestroyOneChild gate = null;
        Runner.RegisterScene("Room1", () =>
        {
            DungeonScene.Door(2, new Vector3(-10, 0, 0), "Room0", 1, EpicColor.DarkRed);
            (puzzle = new GameObject("Puzzle").AddComponent<DestroyIfCompleted>()).key = "gate";
            (reward = new GameObject("Reward").AddComponent<DestroyIfNotCompleted>()).key = "gate";
            GameObject go = new GameObject("Gate");
            go.SetActive(false);
            gate = go.AddComponent<DestroyOneChild>();
            gate.key = "gate";
            gate.IncompleteVersion = Part<Transform>("Closed", go).gameObject;
            gate.CompletedVersion = Part<Transform>("Open", go, false).gameObject;
            go.SetActive(true);
        });
        Data.lastRoom = "Room1";
        EnterDungeon();
        Assert.False(DLCManager.instance.isHardcore);
        Assert.True(puzzle != null && reward == null && gate.CompletedVersion == null);
        Door door = Object.FindObjectOfType<Door>();
        door.Interact(ToolType.Key, 1, EpicColor.DarkBlue);
        Runner.Run(2f);
        Assert.False(door.open);
        door.Interact(ToolType.Key, 1, EpicColor.DarkRed);
        puzzle.Complete();
        puzzle.Complete();
        gate.Complete();
        Runner.Run(2f);
        Assert.True(door.open && door.lockSmoke.activeSelf);
        Assert.Equal(new[] { "gate", door.puzzleID }, Data.completedPuzzles);
        Assert.Contains("gate", PlayerPrefs.GetString(SaveGameManager.drawnBelowDataKey));
        Die();
        Assert.Equal("Room1", SceneManager.GetActiveScene().name);
        Assert.Contains(Data.completedPuzzles[1], PlayerPrefs.GetString(SaveGameManager.drawnBelowDataKey));
        Assert.True(puzzle == null && reward != null && gate.IncompleteVersion == null && gate.CompletedVersion.activeSelf);
        door = Object.FindObjectOfType<Door>();
        Assert.True(door.lockBox == null && door.supportedToolTypes.Single() == ToolType.None);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheIntroDropsThePlayerSavesTheSpawnAndIsSkippedAfter()
    {
        Runner.Reset();
        DungeonScene.Build();
        DLCIntroController intro = null;
        Runner.RegisterScene("Room0", () =>
        {
            GameObject go = new GameObject("Intro");
            go.SetActive(false);
            intro = go.AddComponent<DLCIntroController>();
            intro.puzzleDropper = Part<Transform>("Puzzle Dropper", go, false).gameObject;
            intro.pencilCutscene = Part<Transform>("Pencil Cutscene", go, false).gameObject;
            (intro.firstSnatchedPencil = Part<Transform>("First Pencil", go)).position = new Vector3(-6, 0, 0);
            (intro.lastSnatchedPencil = Part<Transform>("Last Pencil", go)).position = new Vector3(1, 0, -1);
            go.SetActive(true);
        });
        EnterDungeon();
        Assert.True(intro.puzzleDropper.activeSelf && MainCamera.instance.inCutscene);
        Assert.True(Player.instance.transform.position.y > 4.5f);
        Runner.Run(30f);

        Assert.True(intro.pencilCutscene.activeSelf && !MainCamera.instance.inCutscene);
        Assert.Contains("DLCIntro", Data.completedPuzzles);
        Assert.Equal(Player.instance.transform.position, Data.lastSpawn.ToVector3());
        Assert.True(Vector3.Distance(Player.instance.transform.position, new Vector3(0, 4.5f, 0)) < 2f);
        Die();
        Assert.True(intro == null);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheMinimapShowsWhatTheRunFoundAndStopsTime()
    {
        Runner.Reset();
        DungeonScene.Build();
        TwoRooms();
        Player.instance.transform.position = new Vector3(9, 0, 0); // into Room0's door, then Room1
        Runner.Run(6f);
        Data.collectedPencils.Add(DrawingType.Leaf);
        Data.completedPuzzles.Add("room1lever");
        GameObject go = new GameObject("Minimap");
        Minimap map = go.AddComponent<Minimap>();
        Image[] rooms = map.rooms = new[] { Part<Image>("Room0", go), Part<Image>("Room1", go), Part<Image>("Room2", go) };
        map.pencils = new[] { Part<Image>("Leaf", go), Part<Image>("Wire", go) };
        map.hearts = new Image[0];
        map.puzzles = new[] { Part<Image>("room1lever", go) };
        map.doors = new[] { Part<Transform>("Room1d2", go).gameObject, Part<Transform>("Room2d1", go).gameObject };
        GameScreen.instance.miniMap = map;
        GameScreen.instance.menuBackground = new GameObject("Menu Background");
        Runner.Frame();
        Assert.False(go.activeSelf);

        GameScreen.instance.ShowMiniMap();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { true, true, false }, rooms.Select(r => r.gameObject.activeSelf));
        Assert.Equal(new[] { 0.5f, 1f }, rooms.Take(2).Select(r => r.color.a));
        Assert.Equal(new[] { 0.25f, 1f, 0.25f }, map.pencils.Concat(map.puzzles).Select(p => p.color.a));
        Assert.Equal(new[] { true, false }, map.doors.Select(d => d.activeSelf));
        map.Hide();
        Assert.True(!go.activeSelf && Time.timeScale == 1f);
        Assert.Empty(GameStart.Exceptions);
    }
}
