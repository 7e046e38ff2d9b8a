/*
 * Checks the main menu, scene "0": its fade-in, a game button's press, the language taken from the
 * system locale and then from a flag and kept in the prefs file, the exit popup, and when the ad
 * count is reset.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Menu_fades_in_its_logo_and_game_buttons()
    {
        Play.Start("0");
        // Alpha rises from 0 at the start to 1 by 3 s.
        Assert.Equal(0, Play.Alpha("img_logo"));
        Play.Run("wait 3");
        foreach (var texture in new[] { "img_logo", "bt_slidding_UK", "bt_quiz_UK", "bt_build_UK" })
            Assert.Equal(1, Play.Alpha(texture));
        Assert.Contains("music main_menu_music", Play.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_game_button_sounds_dims_and_loads_its_scene_and_the_others_then_do_nothing()
    {
        Play.Start("0");
        // 640 380 presses the quiz button; the later click at 1000 350 changes nothing, and 0.52 s
        // after the press scene 2 is loaded.
        Play.Run("wait 3", "click 640 380");
        Assert.Contains("sound bt_menu", Play.Screen());
        Play.Run("click 1000 350", "wait 0.42");
        Assert.InRange(Play.Alpha("bt_quiz_UK"), 0.5f, 0.55f);
        Assert.Equal(1, Play.Alpha("bt_build_UK"));
        Play.Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void Language_follows_the_system_then_the_chosen_flag_and_holds_in_the_next_run()
    {
        var prefs = Play.NewPrefs();
        // es_ES gives language 2 and the Spanish textures.
        Play.Start("0", prefs, "es_ES");
        Play.Run("wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("languageChanged"));
        Assert.NotNull(Play.Drawn("bt_quiz_ES"));
        Assert.NotNull(Play.Drawn("esFlag"));

        // 110 750 opens the flags, and 400 750 picks English, stored as 3.
        Play.Run("click 110 750");
        Assert.NotNull(Play.Drawn("ptFlag"));
        Assert.NotNull(Play.Drawn("enFlag"));
        Play.Run("click 400 750", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("languageChanged"));
        Assert.NotNull(Play.Drawn("bt_quiz_UK"));
        Assert.Null(Play.Drawn("esFlag"));
        // Save writes the prefs file, so the next run with pt_PT still starts in English.
        PlayerPrefs.Save();

        Play.Start("0", prefs, "pt_PT");
        Play.Run("wait 0.1");
        // Either spelling of the sliding button's texture is accepted.
        Assert.NotNull(Play.Drawn("bt_sliding_UK") ?? Play.Drawn("bt_slidding_UK"));
        Assert.NotNull(Play.Drawn("enFlag"));
    }

    [Fact]
    public void Escape_shows_the_exit_popup_which_blocks_the_game_buttons_until_no_and_yes_quits()
    {
        Play.Start("0", null, "pt_PT");
        Play.Run("wait 3", "key Escape", "wait 3");
        Assert.Contains("\"Sair do Jogo?\"", Play.Screen());
        Assert.Equal(0, Play.Alpha("bt_quiz_PT"));
        Assert.Equal(1, Play.Alpha("popup_YES"));

        // While the popup is up, a click on a game button loads nothing.
        Play.Run("click 640 380", "wait 1");
        Assert.Equal(0, Application.loadedLevel);

        // 800 450 is no and 480 450 is yes; yes requests quit and zeroes the ad count set to 2
        // just before.
        Play.Run("click 800 450", "wait 3");
        Assert.DoesNotContain("Sair do Jogo?", Play.Screen());
        Assert.Equal(1, Play.Alpha("bt_quiz_PT"));

        Play.Run("key Escape", "wait 3");
        PlayerPrefs.SetInt("ad", 2);
        Play.Run("click 480 450");
        Assert.True(Engine.QuitRequested);
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
    }

    [Fact]
    public void The_ad_count_is_reset_at_start_unless_a_game_is_on_the_way_back_and_by_the_home_key()
    {
        var prefs = Play.NewPrefs();
        // With InGame=1 at start the ad count 3 is kept and InGame cleared; the Home key then
        // zeroes it, and a start without InGame zeroes it at once.
        File.WriteAllLines(prefs, new[] { "ad=3", "InGame=1" });
        Play.Start("0", prefs);
        Assert.Equal(3, PlayerPrefs.GetInt("ad"));
        Assert.Equal(0, PlayerPrefs.GetInt("InGame"));

        Play.Run("wait 3", "key Home");
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));

        File.WriteAllLines(prefs, new[] { "ad=3" });
        Play.Start("0", prefs);
        Assert.Equal(0, PlayerPrefs.GetInt("ad"));
    }
}
