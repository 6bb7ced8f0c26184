using System.IO;
using System.Linq;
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
        // Comparing the JSON checks every serialized field of the slot at once.
        string written = JsonUtility.ToJson(LocalSaveManager.SAVE_DATA);
        // A fresh SaveData means every field checked must come from the file.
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
        // The first four bytes hold the length of the rest: a 64-byte body makes a 68-byte file.
        Assert.Equal(file.Length - 4, System.BitConverter.ToInt32(file, 0));
        Assert.Equal(0, (file.Length - 4) % 32);

        // the plain bytes back, without the cipher's padding block
        Assert.Equal(file.Length - 4 - 32, LocalSaveEncrypt.decryptRJ256(file.Skip(4).ToArray()).Length);
        Assert.Equal("Saizo", LocalSaveEncrypt.decryptRJ256(LocalSaveEncrypt.encryptRJ256("Saizo")));
    }

    [Fact]
    public void a_corrupt_slot_and_system_file_load_as_new_and_the_slot_is_written_again()
    {
        Directory.CreateDirectory("SaveData");
        // Three bytes are too short for the length. saveSys claims 4 bytes, which it has, but 4
        // bytes are not a 32-byte block.
        File.WriteAllBytes("SaveData/save02", new byte[] { 1, 2, 3 });
        File.WriteAllBytes("SaveData/saveSys", new byte[] { 4, 0, 0, 0, 1, 2, 3, 4 });
        startTitle();
        // Error 2 reports the failed load. The BGM falls back to 5 and slot 3 shows as empty.
        Assert.Equal(2, LocalSaveManager.checkError());
        Assert.Equal(5, StSoundManager.getVolumeIntBgm());
        press(KeyCode.K);
        Assert.Equal("--------", shown("SaveDataCanvas/Record3/Date"));

        LocalSaveManager.initParam();
        LocalSaveManager.addSpirit(77);
        save(2);
        LocalSaveManager.loadData(2);
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
        Assert.Equal(77, LocalSaveManager.getSpirit());
    }

    [Fact]
    public void a_save_that_cannot_be_written_ends_with_its_error()
    {
        startTitle();
        // A directory at slot 1's path makes the write fail. A later good save clears the error to
        // 0.
        Directory.CreateDirectory("SaveData/save01");
        save(1);
        Assert.Equal(2, LocalSaveManager.checkError());
        save(0);
        Assert.Equal(0, LocalSaveManager.checkError());
    }
}
