using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BushlingTests
{
    public BushlingTests()
    {
        GameStart.UseOwnDataFolder("BushlingTests");
    }

    [Fact]
    public void AnEvilBushlingWakesAttacksThePlayerAndTurnsGoodAfterItIsHurt()
    {
        Runner.Reset();
        CreatureScene.Build();
        CreatureScene.Effects();
        Player player = CreatureScene.player;
        BushlingGood good = CreatureScene.Bushling<BushlingGood>(40f, 1f);
        BushlingEvil evil = CreatureScene.Bushling<BushlingEvil>(46f, 1.5f);
        evil.colorBuddyIntimidator = true;
        List<string> killed = StoryScene.Heard("bushlingevil");
        Runner.Run(1f);
        Assert.False(good.hasAppeared || evil.hasAppeared);

        player.transform.position = new Vector3(34, 0, 0);
        Runner.Run(1.5f);
        Assert.True(good.hasAppeared && evil.hasAppeared);
        Assert.True(evil.attackingPlayer);
        Runner.Run(1.5f);
        Assert.True(player.health < 3f);

        CreatureScene.Slash(evil, 1f);
        Assert.True(evil.underAttack);
        Assert.True(good.attackingBushling);
        Runner.Run(5f);

        Assert.True(evil == null);
        Assert.Equal(new[] { "killed" }, killed);
        Assert.Equal(2, Object.FindObjectsOfType<BushlingGood>().Length);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ARainedGoodBushlingGrowsAndThenFinishesGrowing()
    {
        Runner.Reset();
        CreatureScene.Build();
        BushlingGood good = CreatureScene.Bushling<BushlingGood>(40f, 1f);
        good.soundGrow = Resources.Load<AudioClip>("Sounds/BushlingGrow");
        CreatureScene.Bushling<BushlingEvil>(50f, 1.5f);
        List<string> grown = StoryScene.Heard("bushling");
        CreatureScene.player.transform.position = new Vector3(34, 0, 0);
        Runner.Run(1.5f);

        GameObject rain = new GameObject("RainEffect");
        rain.AddComponent<BoxCollider>().isTrigger = true;
        rain.GetComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        rain.AddComponent<RainEffect>();
        rain.transform.position = good.transform.position;
        Runner.Run(0.3f);

        Assert.Equal(new[] { "grow" }, grown);
        Assert.True(good.isGrowing);
        Assert.True(good.transform.localScale.y > 1.1f);
        Assert.Contains(AudioLog.played, clip => clip.name == "BushlingGrow");
        Runner.Run(2.5f);
        Assert.False(good.isGrowing);
        Assert.Empty(GameStart.Exceptions);
    }
}
