using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class Level7TownTests
{
    public Level7TownTests()
    {
        GameStart.UseOwnDataFolder("Level7TownTests");
    }

    // The goblink town under the Goblin King (FinaleScene): its music player (a track per MusicQueue value), sleeping
    // goblinks (wakeRadius 5) at the given x, the townsfolk (a miner and a farmer, speech triggers off until safe).
    static Level7TownsPeopleController Town(out GoblinKing king, out MusicController music, params float[] goblinks)
    {
        king = FinaleScene.GoblinKing(FrogsGoblinKingFinaleTests.Level());
        music = HudScene.Inactive<MusicController>("Music", null, m => m.tracks = Enumerable.Range(0, (int)MusicQueue.End + 1)
            .Select(i => Resources.Load<AudioClip>("Music/" + (MusicQueue)i)).ToArray());
        Level7TownsPeopleController town = Object.FindObjectOfType<Level7TownsPeopleController>();
        town.goblinks = goblinks.Select(x => CreatureScene.Enemy<EnemyGoblink>(x)).ToList();
        town.goblinks.ForEach(g => g.wakeRadius = 5f);
        town.npcs = new[] { Npc(StickmanType.Miner, 20f), Npc(StickmanType.Farmer, 30f) };
        new GameObject("Level7Music").AddComponent<Level7Music>();
        return town;
    }

    static NPC Npc(StickmanType type, float x)
    {
        return StoryScene.Npc(type, new Vector3(x, 0f, 10f), npc =>
        {
            StoryScene.SpeechBubble(npc.transform);
            npc.soundsGreet = new[] { Resources.Load<AudioClip>("Sounds/Greet" + type) };
            npc.speechTrigger = CreatureScene.Box<SpeechTrigger>("Speech Trigger", npc.transform, 8f);
            npc.speechTrigger.animationIndex = 3;
            npc.speechTrigger.gameObject.SetActive(false);
        });
    }

    // A chopped fence wakes the goblinks near it ("goblink" "wake"): one to three awake play the first goblink track,
    // more the second; all killed, the calm music returns, the town's safe cutscene plays and then the townsfolk talk.
    [Fact]
    public void TheTownsMusicFollowsTheGoblinksAwakeAndAllKilledTheTownsfolkAreSafe()
    {
        Level7TownsPeopleController town = Town(out GoblinKing king, out MusicController music, 100, 101, 140, 141, 142);
        List<string> heard = StoryScene.Heard("test");
        System.Func<MusicQueue, float> volume = q => music.GetComponents<AudioSource>().First(s => s.clip.name == q.ToString()).volume;
        Runner.Frame();
        foreach (var wake in new[] { (x: 100.5f, heard: MusicQueue.Special1, silent: MusicQueue.Special2), (x: 141f, heard: MusicQueue.Special2, silent: MusicQueue.Special1) })
        {
            GameObject fence = new GameObject("Fence");
            fence.transform.position = new Vector3(wake.x, 0f, 0f);
            Messenger.instance.Publish("goblink", new Message(fence.transform, "wake"));
            Runner.Run(1.5f);
            Assert.Equal(new[] { music.masterVolume, 0f }, new[] { volume(wake.heard), volume(wake.silent) });
        }
        Assert.Empty(heard); // goblinks still alive: not safe yet
        foreach (EnemyGoblink g in Object.FindObjectsOfType<EnemyGoblink>())
            g.GetComponentInChildren<InteractableObject>().Interact(ToolType.Sword, 10f, EpicColor.None, HudScene.player);
        Runner.Run(4f);
        Assert.Equal(music.masterVolume, volume(MusicQueue.Calm));
        Assert.Equal(new[] { "safe" }, heard);
        Assert.True(town.npcs[0].speechTrigger.gameObject.activeSelf && town.npcs[0].speechTrigger.animationIndex == 0);
        SpeechTrigger farmer = town.npcs[1].speechTrigger;
        Assert.True(farmer.useIdleText && !farmer.showAnimation && farmer.soundOnShow == town.npcs[1].soundsGreet[0]);
        Assert.Empty(GameStart.Exceptions);
    }

    // Six hatched dragons end the Goblin King with a goblink still asleep: the townsfolk walk to their places, and the
    // dragon follower keeps between the dragons it follows.
    [Fact]
    public void SixDragonsSendTheTownsfolkToTheirPlacesAndTheFollowerKeepsBetweenItsDragons()
    {
        Level7TownsPeopleController town = Town(out GoblinKing king, out MusicController music, 300);
        town.npcPositions = new[] { new GameObject("Miner Spot").transform, new GameObject("Farmer Spot").transform };
        town.npcPositions[1].position = new Vector3(40f, 0f, 10f);
        DragonFollower follower = new GameObject("Dragon Follower").AddComponent<DragonFollower>();
        follower.followDragons = new[] { true, true, false, false, false, false };
        Runner.Frame();
        king.EnableActions();
        foreach (DragonNestRock rock in king.nests)
        {
            FinaleScene.Dragon(rock.GetComponent<Nest>());
            Runner.Run(1f);
        }
        Runner.Run(3f);
        List<Dragon> dragons = Object.FindObjectOfType<DragonPuzzleController>().dragons;
        // The follower's Update may run before the dragons' in a frame: it may be a frame behind them.
        Assert.InRange(Vector3.Distance((dragons[0].transform.position + dragons[1].transform.position) / 2, follower.transform.position), 0f, 0.5f);
        Assert.All(town.npcs.Zip(town.npcPositions, (n, p) => Vector3.Distance(n.transform.position, p.position)), d => Assert.InRange(d, 0f, 0.1f));
        Assert.Empty(GameStart.Exceptions);
    }
}
