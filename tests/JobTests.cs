/*
 * Plays the game through Host's text commands and checks the printed screens and the stored prefs.
 * The constructor empties the static prefs, and every run begins with Host.Start rebuilding scene
 * 0, so each test starts from fresh prefs and a new start scene.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class JobTests {
    public JobTests() { PlayerPrefs.DeleteAll(); }

    static string Play(params string[] commands) => commands.Aggregate(Host.Start(), (screen, command) => Host.Do(command));
    /// <summary>
    /// Forces every light's pressed state, then runs a zero-second frame so Update sees it.
    /// </summary>
    static string LightAll(bool lit) {
        Engine.Scene.SelectMany(o => o.components.OfType<Button>()).ToList().ForEach(b => b.IsPressed = lit);
        return Host.Do("wait 0");
    }

    [Fact]
    public void StartScreenShowsVersionAndLowersProgress() {
        PlayerPrefs.SetInt("进度", 5);
        Assert.StartsWith("Ver 1.0", Play());
        Assert.Equal(4, PlayerPrefs.GetInt("进度", 1));
    }

    [Fact]
    public void HoldingDClearsProgress() {
        PlayerPrefs.SetInt("地狱进度", 5);
        Play("key D");
        Assert.Equal(1, PlayerPrefs.GetInt("地狱进度", 1));
    }

    [Fact]
    public void PainfulOpensLevelSelect() {
        Assert.StartsWith("第1关\n[1] 1\n第2关\n[2] 2", Play("click 2"));
    }

    [Fact]
    public void LockedLevelShowsNoticeForTwoSeconds() {
        Assert.Contains("请先通过第1关", Play("click 2", "click 2", "wait 1"));
        Assert.DoesNotContain("未解锁", Host.Do("wait 1"));
    }

    [Fact]
    public void PressFlipsLightAndNeighboursAndCostsAStep() {
        // On level 1, [1] is Back and [2] to [4] are the lights. Click 2 therefore presses the
        // first light, which flips it and its one neighbour: 2 of 3 lit, and the single step is
        // spent.
        Assert.EndsWith("2/3\n0步\n[1] Retry\n[2] Back\n[3] Button Down\n[4] Button Down\n[5] Button Up\n\n", Play("click 2", "click 1", "click 2"));
        PlayerPrefs.SetInt("地狱进度", 7);
        Play("click 2", "click 7");
        Assert.Equal(1200, Engine.Scene.Find(o => o.name == "Parent").GetComponent<RectTransform>().sizeDelta.y);
    }

    [Fact]
    public void WinningTheNewestLevelUnlocksAndOpensTheNext() {
        // Click 3 presses the middle light, which flips all three.
        Assert.Contains("3/3\n0步\n[1] Next", Play("click 2", "click 1", "click 3"));
        Assert.StartsWith("闯关模式第2关", Host.Do("click 1"));
        Assert.Equal(2, PlayerPrefs.GetInt("地狱进度", 1));
    }

    [Fact]
    public void RetryOpensTheFailedLevelAgain() {
        Assert.Contains("0/3\n1步", Play("click 2", "click 1", "click 2", "click 1"));
    }

    [Fact]
    public void EndlessIsLockedBeforeLevelEight() {
        Assert.Contains("请先通过闯关模式第8关", Play("click 1"));
    }

    [Fact]
    public void EndlessDealsRowsThatPassRaisesAndResetLowers() {
        PlayerPrefs.SetInt("地狱进度", 9);
        PlayerPrefs.SetInt("进度", 7);
        // Every light's label contains "Button ", so this counts the lights dealt.
        Assert.InRange(Play("click 1").Split("Button ").Length - 1, 3, 5);
        // 6 is one below the stored 7, the same lowering the first test checks on the start
        // screen.
        Assert.StartsWith("6\n", LightAll(true));
        Assert.StartsWith("7\n", Host.Do("click 1"));
        LightAll(false);
        Assert.StartsWith("6\n", Host.Do("click 1"));
        Assert.StartsWith("Ver 1.0", Host.Do("click 2"));
    }

    [Fact]
    public void DownloadSavesAndUnpacksTheResources() {
        // One entry in the .upk layout the unpacker reads: count 1, the length-prefixed path
        // "a/b", length 3 and the three bytes.
        byte[] pack = [1, 0, 0, 0, 3, .. "a/b"u8, 3, 0, 0, 0, 0, 0, 0, 0, 7, 8, 9];
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        int served = 0;
        Task.Run(() => {
            while (true)
                using (var client = server.AcceptTcpClient()) {
                    client.GetStream().Read(new byte[4096]);
                    // The first request gets a 404 and each later one gets the pack; with HTTP/1.0
                    // and no length header, the body ends when the connection closes.
                    client.GetStream().Write([.. served++ < 1 ? "HTTP/1.0 404 Not Found\r\n\r\n"u8 : "HTTP/1.0 200 OK\r\n\r\n"u8, .. pack]);
                }
        });
        // All HttpClient traffic goes through this listener as a proxy, so whatever URL the game
        // requests reaches it.
        System.Net.Http.HttpClient.DefaultProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
        var assets = Application.dataPath;
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        var unpacked = Application.dataPath + "/a/b";
        Play();
        Task.Delay(1000).ContinueWith(t => Host.Do("wait 0")).Wait();
        Assert.Empty(Directory.GetFiles(Application.dataPath));
        Play();
        for (int i = 0; i < 100 && !(File.Exists(unpacked) && File.ReadAllBytes(unpacked).Length == 3); i++)
            Task.Delay(50).ContinueWith(t => Host.Do("wait 0")).Wait();
        // Restored before asserting, so a failing assertion doesn't leave the data path pointing
        // at the temporary folder.
        Application.dataPath = assets;
        server.Stop();
        Assert.Equal([7, 8, 9], File.ReadAllBytes(unpacked));
    }
}
