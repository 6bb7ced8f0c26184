using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void a_slot_and_the_system_file_the_game_writes_read_back_equal()
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.addSpirit(12345);
        LocalSaveManager.setRacordTime(2, 3, 1, 345);
        LocalSaveManager.setFlag(601, 1);
        save(2);
        string written = JsonUtility.ToJson(LocalSaveManager.SAVE_DATA);
        LocalSaveManager.SAVE_DATA = new SaveData();
        LocalSaveManager.loadData(2);
        m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60);
        Assert.Equal(written, JsonUtility.ToJson(LocalSaveManager.SAVE_DATA));
        Assert.Equal(12345, LocalSaveManager.getSpirit());

        LocalSaveManager.setSoundVolume(3, 4, 6);
        save(-1);
        written = JsonUtility.ToJson(LocalSaveManager.SAVE_DATA_SYSTEM);
        LocalSaveManager.SAVE_DATA_SYSTEM = new SaveDataSystem();
        LocalSaveManager.loadData(-1);
        m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60);
        Assert.Equal(written, JsonUtility.ToJson(LocalSaveManager.SAVE_DATA_SYSTEM));

        // length, then Rijndael-256 blocks
        byte[] file = File.ReadAllBytes("SaveData/save02");
        Assert.Equal(file.Length - 4, System.BitConverter.ToInt32(file, 0));
        Assert.Equal(0, (file.Length - 4) % 32);
    }
}
