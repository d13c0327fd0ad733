using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class CollectibleTests
{
    public CollectibleTests()
    {
        GameStart.UseOwnDataFolder("CollectibleTests");
    }

    // A booted game with a saved stickman, then the level "Level 2" with its HUD, started.
    static GameScreen Level(System.Action save = null)
    {
        Runner.Reset();
        GameStart.Boot();
        SceneManager.LoadScene("Level 2");
        Runner.Frame();
        SaveGameManager.instance.SaveDrawing(DrawingScene.StickmanData(2), 0);
        if (save != null)
        {
            save();
        }
        GameScreen screen = HudScene.Build();
        Runner.Run(1.1f);
        return screen;
    }

    // A collectible as a level holds it: a trigger box, its model (mesh and sprite renderers, the animator) as a child.
    static T Item<T>(System.Action<T> set, bool atPlayer = true) where T : Collectible
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.transform.position = atPlayer ? HudScene.player.transform.position : new Vector3(-100, 0, 0);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        GameObject model = new GameObject("Model");
        model.transform.parent = go.transform;
        model.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        model.AddComponent<Animator>();
        GameObject sprite = new GameObject("Sprite");
        sprite.transform.parent = model.transform;
        sprite.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        T item = go.AddComponent<T>();
        item.cutsceneInfo = new SimpleCutscene();
        set(item);
        go.SetActive(true);
        return item;
    }

    [Fact]
    public void APencilUnlocksItsDrawingTheFirstShowsItsPopupAndAToolPencilOpensTheCanvas()
    {
        GameScreen screen = Level();
        UIFirstCollectDropDown popup = screen.firstPencilPopup;
        CollectPencil leaf = Item<CollectPencil>(p => p.type = DrawingType.Leaf);
        Runner.Run(3f);
        Assert.True(leaf == null);
        Assert.Contains(DrawingType.Leaf, SaveGameManager.instance.saveData.collectedPencils);
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(Object.FindObjectOfType<UIPencilBar>().leafButton.gameObject.activeSelf);
        popup.Hide();
        Runner.Run(1f);

        CollectPencil again = Item<CollectPencil>(p => p.type = DrawingType.Leaf, false);
        CollectPencil key = Item<CollectPencil>(p => p.type = DrawingType.Key);
        Runner.Run(3f);
        Assert.True(again == null);
        Assert.True(SaveGameManager.instance.saveData.sketchbookCollected);
        Assert.Contains(DrawingType.Key, SaveGameManager.instance.saveData.collectedPencils);
        Assert.IsType<KeyDrawing>(DrawingManager.instance.currentDrawing);
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AHeartCrystalRaisesMaxHealthAndHealsAndOneCollectedIsFaded()
    {
        GameScreen screen = Level();
        Player player = HudScene.player;
        player.health = 1;
        float max = player.maxHealth;
        Item<HeartCrystal>(h => { h.id = LevelID.Level2; h.heartRenderer = h.GetComponentInChildren<MeshRenderer>(true); });
        Runner.Run(3f);
        Assert.Equal(max + 1, player.maxHealth);
        Assert.Equal(player.maxHealth, player.health);
        Assert.Contains(LevelID.Level2, SaveGameManager.instance.saveData.collectedHeartCrystals);
        Assert.Contains(GameAchievement.FirstHeartContainer, SaveGameManager.instance.saveData.collectedAchievements);
        Assert.True(screen.firstHeartPopup.gameObject.activeSelf);
        screen.firstHeartPopup.Hide();
        Runner.Run(1f);

        HeartCrystal seen = Item<HeartCrystal>(h => { h.id = LevelID.Level2; h.heartRenderer = h.GetComponentInChildren<MeshRenderer>(true); }, false);
        Runner.Frame();
        Assert.False(seen.enabled);
        Assert.Equal(0.3f, seen.heartRenderer.material.color.a, 2);
        seen.transform.position = player.transform.position;
        Runner.Run(3f);
        Assert.True(seen != null);
        Assert.Equal(max + 1, player.maxHealth);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void APuzzlePieceShowsItsSpriteAndIsSavedAndOneCollectedIsFaded()
    {
        GameScreen screen = Level();
        PuzzlePiece piece = Item<PuzzlePiece>(p => { p.id = PuzzlePieceID.Level2x1; p.puzzleRenderer = p.GetComponentInChildren<SpriteRenderer>(true); });
        Assert.Equal("puzzlepiece_3", piece.puzzleRenderer.sprite.name);
        Runner.Run(3f);
        Assert.Contains(PuzzlePieceID.Level2x1, SaveGameManager.instance.saveData.collectedPuzzlePieces);
        Assert.True(screen.firstPuzzlePopup.gameObject.activeSelf);

        PuzzlePiece seen = Item<PuzzlePiece>(p => { p.id = PuzzlePieceID.Level2x1; p.puzzleRenderer = p.GetComponentInChildren<SpriteRenderer>(true); }, false);
        Assert.False(seen.enabled);
        Assert.Equal(0.5f, seen.puzzleRenderer.material.color.a, 2);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ThePageFragmentsUnlockTheNextLevelAndSumUpTheChapter()
    {
        GameScreen screen = Level(() =>
        {
            SaveGameManager.instance.saveData.levelsUnlocked = 2;
            SaveGameManager.instance.saveData.collectedHeartCrystals.Add(LevelID.Level2);
            SaveGameManager.instance.saveData.collectedPuzzlePieces.Add(PuzzlePieceID.Level2x1);
        });
        Item<PageFragments>(p => p.level = 2);
        Runner.Run(3f);
        Assert.Equal(3, SaveGameManager.instance.saveData.levelsUnlocked);
        Assert.Equal(3, SaveGameManager.instance.saveData.lastLevel);
        UIChapterCompleteDropDown chapter = UIChapterCompleteDropDown.instance;
        Assert.True(chapter.gameObject.activeSelf);
        Assert.Equal("1/1", chapter.heartLabel.text);
        Assert.Equal("1/2", chapter.puzzleLabel.text);
        Assert.Equal("0/2", chapter.colorBuddyLabel.text);
        Assert.Equal("icon_puzzlepiece_brown", chapter.puzzleSprite.spriteName);

        HudScene.Click("Chapter Complete/Continue");
        Assert.Equal("SketchbookLevel", SceneLoader.levelName);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void AColourBuddyTouchedUnlocksItsColourAndItsAchievement()
    {
        Level();
        GameObject go = new GameObject("ColorBuddy");
        go.SetActive(false);
        go.transform.position = HudScene.player.transform.position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        GameObject model = new GameObject("Model");
        model.transform.parent = go.transform;
        model.AddComponent<Animator>();
        ColorBuddy buddy = go.AddComponent<ColorBuddy>();
        buddy.id = ColorBuddyID.Level2x1;
        buddy.cutsceneInfo = new SimpleCutscene();
        buddy.ballColor = model;
        model.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        buddy.spots = new GameObject[0];
        go.SetActive(true);
        Runner.Run(2f);

        EpicColor color = Constants.GetColorBuddyFromID(ColorBuddyID.Level2x1);
        Assert.Contains(color, SaveGameManager.instance.saveData.collectedColorBuddies);
        Assert.Contains(GameAchievement.FirstColorBuddy, SaveGameManager.instance.saveData.collectedAchievements);
        Assert.True(buddy.GetComponentInChildren<Animator>().StandInIsTriggerSet("Collect"));
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void TheSketchbookPickedUpIsSavedAndItsButtonJoinsTheGameUI()
    {
        GameScreen screen = Level();
        SketchbookCollectible sketchbook = Item<SketchbookCollectible>(s => { });
        Runner.Run(3f);
        Assert.True(sketchbook == null);
        Assert.True(SaveGameManager.instance.saveData.sketchbookCollected);
        screen.ShowGameUI();
        Assert.True(screen.sketchbookButton.gameObject.activeSelf);
        Assert.Empty(GameStart.Exceptions);
    }
}
