using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MusicTests
{
    public MusicTests()
    {
        GameStart.UseOwnDataFolder("MusicTests");
    }

    // A scene's music player as the scene holds it: one track per MusicQueue value (Town, Combat, Boss and a
    // Drawn Below layer here), stings, the volume from the settings.
    static MusicController MusicPlayer(float settingsVolume, params MusicQueue[] additive)
    {
        SaveGameManager.instance.saveData = new SaveData();
        SaveGameManager.instance.saveData.musicVolume = settingsVolume;
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        GameObject music = new GameObject("Music");
        music.transform.parent = scene.transform;
        MusicController player = music.AddComponent<MusicController>();
        player.tracks = new AudioClip[(int)MusicQueue.End + 1];
        foreach (MusicQueue queue in new[] { MusicQueue.Town, MusicQueue.Combat, MusicQueue.Boss, MusicQueue.DLCXylo })
        {
            player.tracks[(int)queue] = Resources.Load<AudioClip>("Music/" + queue);
        }
        player.additiveTracks = additive;
        player.itemCollectJingle = Resources.Load<AudioClip>("Music/ItemCollect");
        player.itemCollectJingle.StandInSetLength(2f);
        player.combatDuration = 3f;
        scene.SetActive(true);
        return player;
    }

    static AudioSource Source(MusicController player, MusicQueue queue)
    {
        return player.GetComponents<AudioSource>().First(s => s.clip && s.clip.name == queue.ToString());
    }

    [Fact]
    public void TheLevelsMusicPlaysAndQueuedMusicTakesOverUntilDequeued()
    {
        Runner.Reset();
        MusicController player = MusicPlayer(0.5f);
        Runner.Run(1.5f);
        Assert.True(Source(player, MusicQueue.Town).isPlaying);
        Assert.Equal(0.5f, Source(player, MusicQueue.Town).volume);

        // A boss fight (DragonBoss, InkSpiderBoss) with enemies joining in: combat music stays under the boss's.
        MusicController.instance.QueueMusic(MusicQueue.Boss);
        MusicController.instance.QueueMusic(MusicQueue.Combat);
        Runner.Run(1.5f);
        Assert.Equal(0.5f, Source(player, MusicQueue.Boss).volume);
        Assert.Equal(0f, Source(player, MusicQueue.Combat).volume);
        Assert.False(Source(player, MusicQueue.Town).isPlaying);

        // The boss beaten, the combat music plays until combatDuration after the last enemy queued it, then the town's.
        MusicController.instance.DequeueMusic(MusicQueue.Boss);
        Runner.Run(1.2f);
        Assert.Equal(0.5f, Source(player, MusicQueue.Combat).volume);
        Runner.Run(2f);
        Assert.Equal(0.5f, Source(player, MusicQueue.Town).volume);
        Assert.False(Source(player, MusicQueue.Combat).isPlaying);
        Assert.False(Source(player, MusicQueue.Boss).isPlaying);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void StingsHoldTheMusicAndTheSettingsSetItsVolume()
    {
        Runner.Reset();
        MusicController player = MusicPlayer(0.75f);
        Runner.Run(1.5f);

        MusicController.instance.ItemCollect();
        Assert.Contains(player.itemCollectJingle, AudioLog.played);
        Assert.Equal(0f, Source(player, MusicQueue.Town).volume);
        Runner.Run(2f + 1.5f);
        Assert.Equal(0.75f, Source(player, MusicQueue.Town).volume);

        // A sting not set in the scene plays nothing and leaves the music alone (secret found).
        MusicController.instance.SecretFind();
        Assert.Equal(0.75f, Source(player, MusicQueue.Town).volume);

        // The settings' music slider (UISettings) sets the volume at once.
        MusicController.instance.SetVolume(0.25f);
        Assert.Equal(0.25f, Source(player, MusicQueue.Town).volume);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void LayersPlayInTimeFromTheStartAndAreHeardOnlyWhileQueued()
    {
        Runner.Reset();
        MusicController player = MusicPlayer(1f, MusicQueue.DLCXylo);
        Runner.Frame();
        AudioSource layer = Source(player, MusicQueue.DLCXylo);
        Assert.True(layer.isPlaying);
        Assert.Equal(0f, layer.volume);

        MusicController.instance.QueueMusic(MusicQueue.DLCXylo);
        Runner.Run(1.5f);
        Assert.Equal(1f, layer.volume);
        Assert.Equal(1f, Source(player, MusicQueue.Town).volume);

        MusicController.instance.DequeueMusic(MusicQueue.DLCXylo);
        Runner.Run(1.5f);
        Assert.Equal(0f, layer.volume);
        Assert.True(layer.isPlaying);
        Assert.Empty(GameStart.Exceptions);
    }

    [Fact]
    public void ALevelsTrackIsLoadedByNameAndLevelSoundsPlay()
    {
        Runner.Reset();
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        GameObject level = new GameObject("LevelMusic");
        level.transform.parent = scene.transform;
        LoadMusic load = level.AddComponent<LoadMusic>();
        load.trackName = "Cave";
        GameObject speaker = new GameObject("Speaker");
        speaker.transform.parent = level.transform;
        AudioSource track = speaker.AddComponent<AudioSource>();

        // Ambient loop started somewhere in its length.
        GameObject ambient = new GameObject("Ambient");
        ambient.transform.parent = scene.transform;
        AudioSource ambientSource = ambient.AddComponent<AudioSource>();
        ambientSource.clip = Resources.Load<AudioClip>("Sounds/Wind");
        ambientSource.clip.StandInSetLength(10f);
        ambient.AddComponent<StartAudioAtRandomPoint>();

        // A crate that knocks when the player bumps it, but not the first time (when it lands).
        GameObject crate = new GameObject("Crate");
        crate.transform.parent = scene.transform;
        crate.AddComponent<BoxCollider>();
        SoundOnCollide knock = crate.AddComponent<SoundOnCollide>();
        knock.targetTag = "Player";
        knock.skipFirst = true;
        knock.audioClips = new[] { Resources.Load<AudioClip>("Sounds/Knock") };
        crate.AddComponent<AudioSource>();
        scene.SetActive(true);

        Assert.Equal("Cave", track.clip.name);
        Assert.True(track.isPlaying);
        Runner.Frame();
        Assert.InRange(ambientSource.time, 0.001f, 10f);
        Assert.Equal(AudioRolloffMode.Linear, crate.GetComponent<AudioSource>().rolloffMode);

        GameObject bumper = new GameObject("Player");
        bumper.tag = "Player";
        bumper.AddComponent<BoxCollider>();
        bumper.AddComponent<Rigidbody>().isKinematic = true;
        for (int bump = 0; bump < 2; bump++)
        {
            bumper.transform.position = new Vector3(0f, 0f, 0f);
            Runner.Run(0.1f);
            bumper.transform.position = new Vector3(10f, 0f, 0f);
            Runner.Run(0.1f);
        }
        Assert.Equal(1, AudioLog.played.Count(c => c == knock.audioClips[0]));
        Assert.Empty(GameStart.Exceptions);
    }
}
