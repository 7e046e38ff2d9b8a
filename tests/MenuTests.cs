using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Menu_fades_in_its_logo_and_game_buttons()
    {
        Play.Start("0");
        Assert.Contains("alpha 0 texture img_logo", Play.Drawn("img_logo"));
        Play.Run("wait 3");
        foreach (var texture in new[] { "img_logo", "bt_slidding_UK", "bt_quiz_UK", "bt_build_UK" })
            Assert.Contains("alpha 1 ", Play.Drawn(texture));
        Assert.Contains("music main_menu_music", Play.Screen());
        Assert.Empty(Engine.Errors);
    }
}
