/*
 * Checks that saved data survives on disk and stays unreadable there. Encrypted prefs are stored
 * under hashed keys with hidden values, they write read defaults back, and they read corrupt data
 * as empty. Scores and inventory are saved, Host is reset on the same data directory, and they are
 * loaded into fresh objects.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SnakeColorRun;
using UnityEngine;
using Xunit;

public class SavedDataTests : GameTest
{
    /// <summary>
    /// Gives the uppercase hex MD5 of the UTF-8 text, the form used to find hashed keys in
    /// PlayerPrefs.
    /// </summary>
    static string Md5(string text)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }

    [Fact]
    public void EncryptedPrefsHashKeysHideValuesWriteDefaultsBackAndReadCorruptionAsEmpty()
    {
        Host.Reset(dataDir, 1);
        UEncryptPrefs.SetString("PlayerName", "Ann");
        PlayerPrefs.Save();

        Assert.Equal("Ann", UEncryptPrefs.GetString("PlayerName"));
        Assert.True(PlayerPrefs.HasKey(Md5("PlayerName")));
        Assert.False(PlayerPrefs.HasKey("PlayerName"));
        // Neither the plain key nor the value appears in the saved prefs file.
        Assert.DoesNotContain("Ann", File.ReadAllText(Path.Combine(dataDir, "PlayerPrefs.json")));

        Assert.Equal(7, UEncryptPrefs.GetInt("Lives", 7));
        // Reading with a default writes that default back, so later reads without one return 7.
        Assert.True(UEncryptPrefs.HasKey("Lives"));
        Assert.Equal(7, UEncryptPrefs.GetInt("Lives"));

        // Writing plain text under the hashed key makes the value fail to decrypt.
        PlayerPrefs.SetString(Md5("PlayerName"), "not a cipher");
        Assert.Equal("", UEncryptPrefs.GetString("PlayerName"));
    }

    [Fact]
    public void PlayerScoresAndInventoryKeepTheirSavedFieldsAcrossAStart()
    {
        Host.Reset(dataDir, 1);
        var scores = new PlayerScores();
        scores.SetCurrent(GameMode.Survivor);
        scores.current.bestScore = 30;
        scores.current.value = 5;
        scores.SetCurrent(GameMode.Breaker);
        scores.current.bestScore = 12;
        scores.Save();
        var inventory = new PlayerInventory();
        inventory.unlockedThemes.Add("Classic");
        inventory.Save();

        // Resetting on the same directory keeps the files, so loading reads what was just saved.
        Host.Reset(dataDir, 1);
        var loaded = new PlayerScores();
        loaded.Load();
        Assert.Equal(12, loaded[GameMode.Breaker].bestScore);
        Assert.Equal(30, loaded[GameMode.Survivor].bestScore);
        // bestScore persists, but value comes back as 0, so it is not kept across a start.
        Assert.Equal(0, loaded[GameMode.Survivor].value);
        var loadedInventory = new PlayerInventory();
        loadedInventory.Load();
        Assert.Equal(new[] { "Classic" }, loadedInventory.unlockedThemes);
    }
}
