using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void J6_VersionShowsBundleVersionAndMusicPlaysOnce()
    {
        Fresh.Start();
        GameObject go = new GameObject("Version");
        GameVersion version = go.AddComponent<GameVersion>();
        version.textGameVersion = go.AddComponent<Text>();
        AudioSource audio = go.AddComponent<AudioSource>();
        go.AddComponent<GameMusicController>().audioSource = audio;
        EngineHost.RunFrames(1);
        Assert.Equal("v " + PlatformConfig.bundleCodeVersion, version.textGameVersion.text);
        GameMusicController.PlayMusic();
        GameMusicController.PlayMusic();
        Assert.Equal(1, audio.playCount);
    }
}
