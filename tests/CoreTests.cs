// The rules under every job: events, coins kept encrypted, the data cipher.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void EventsReachEveryHandlerAndAHandlerMayRemoveItselfWhileFiring()
    {
        List<string> calls = new List<string>();
        EventCallBack once = null;
        // The handler removes itself from inside its own call; the expected calls show that this
        // must not stop the handler added after it from running in that same firing.
        once = p => { calls.Add("once " + p); EventMgr.RemoveEventHandler("Test_Event", once); };
        EventCallBack always = p => calls.Add("always " + p);
        EventMgr.AddEventHandler("Test_Event", once);
        EventMgr.AddEventHandler("Test_Event", always);

        EventMgr.FireEvent("Test_Event", "1");
        EventMgr.FireEvent("Test_Event", "2");
        EventMgr.RemoveEventHandler("Test_Event", always);
        EventMgr.FireEvent("Test_Event", "3");

        // Fire 1 reaches both handlers in the order they were added, fire 2 reaches only always
        // because once is gone, and fire 3 reaches nobody.
        Assert.Equal(new[] { "once 1", "always 1", "always 2" }, calls);
    }

    [Fact]
    public void CoinsAreKeptEncryptedAndTooFewCoinsAreRefusedWithTheTip()
    {
        TestGame.Start();
        List<string> tips = new List<string>();
        EventCallBack tip = p => tips.Add(p);
        EventMgr.AddEventHandler("OnShowTip", tip);

        // From the fresh save, 120 are added and 100 spent, leaving 20; 21 is one too many, so
        // SpendCoin refuses and raises exactly one OnShowTip carrying text 88.
        GlobalData.AddCoin(120);
        Assert.True(GlobalData.SpendCoin(100));
        Assert.False(GlobalData.SpendCoin(21));
        EventMgr.RemoveEventHandler("OnShowTip", tip);

        // Reloading reads the prefs back from the file, so the 20 must have come through the save.
        PlayerPrefs.Reload();
        Assert.Equal(20, GlobalData.GetCoin());
        Assert.Equal(new[] { StrMgr.Get(88) }, tips);
        string saved = File.ReadAllText(PlayerPrefs.mFile);
        Assert.DoesNotContain("Coins", saved);
        Assert.DoesNotContain("\"20\"", saved);
    }

    [Fact]
    public void DataFilesComeBackAsWrittenThroughTheCipher()
    {
        string plain = Path.GetTempFileName(), secret = Path.GetTempFileName();
        byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
        File.WriteAllBytes(plain, data);

        FileDes.EncryptFile(plain, secret, forceDelete: true);

        Assert.False(File.Exists(plain));
        Assert.NotEqual(data, File.ReadAllBytes(secret).Take(1000));
        using (Stream s = FileDes.DecryptDataToStream(File.ReadAllBytes(secret)))
            Assert.Equal(data, new BinaryReader(s).ReadBytes(2000));
        FileDes.CloseStream();
    }
}
