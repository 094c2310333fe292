/*
 * Round-trips the save file. A fresh launch must write the default unlocks. Values set through
 * DataManager must then survive dropping the in-memory data and loading it again from disk.
 */
using Xunit;

public class SaveFileTests : GameTest
{
    [Fact]
    public void FreshStartWritesUnlocks_AndTheNextStartReadsEverythingBack()
    {
        Launch();
        SaveData written = SaveData.Load(SavePath);
        Assert.True(written.GetValue<bool>("Level_1"));
        Assert.True(written.GetValue<bool>("Start_Endless"));
        // Level_2 must be absent from the file, not stored as false.
        Assert.False(written.HasKey("Level_2"));

        DataManager.UnlockLevel("Level_2");
        DataManager.SetBestDistance(120);
        DataManager.SetBestScore("Level_1_Endless", 42);
        DataManager.SetVolume(0.25f);
        DataManager.SetVibrating(false);
        DataManager.SetMusicToggle(false);
        // Clearing the in-memory data first means the checks below see only what LoadData read
        // back.
        DataManager.data = null;
        DataManager.LoadData();

        Assert.True(DataManager.LevelUnlocked("Level_2"));
        Assert.False(DataManager.LevelUnlocked("Level_3"));
        Assert.Equal(120, DataManager.GetBestDistance());
        Assert.Equal(42, DataManager.GetBestScore("Level_1_Endless"));
        Assert.Equal(0.25f, DataManager.GetVolume());
        Assert.False(DataManager.GetVibrating());
        Assert.False(DataManager.IsMusicEnabled());
    }
}
