/*
 * Each test starts a scene and drives it with scripted input through Play (clicks, swipes, raw
 * touches and timed waits). It then checks the result from what was drawn, using Play.Drawn and
 * Play.Screen, and from engine state such as the loaded level, any errors and a quit request.
 * SlideX reduces a slide to the x of its drawn background, so a value of 0 means the slide is at
 * rest on screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SlideshowTests
{
    /// <summary>The x where a slide's background is drawn, or null when it is not.</summary>
    private static float? SlideX(int slide)
    {
        var line = Play.Drawn($"slide{slide}_fundo");
        // Takes the text between the first '[' and the next ','. For example, a line holding
        // "[-640,0" gives -640. Invariant culture keeps the decimal point readable under any
        // system locale.
        return line == null ? null : float.Parse(line.Split('[')[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void The_single_player_menus_tutorial_button_loads_the_tutorial_and_the_others_do_nothing()
    {
        Play.Start("cena_menu_singleplayer");
        // Clicks at heights 125 and 225 must leave the level unchanged; only the click at 25 loads
        // the tutorial.
        Play.Run("click 100 125", "click 100 225", "wait 0.1");
        Assert.Equal("cena_menu_singleplayer", Engine.LoadedLevelName);
        Play.Run("click 100 25", "wait 0.1");
        Assert.Equal("cena_tutorial", Engine.LoadedLevelName);
    }

    [Fact]
    public void Next_the_input_element_and_swipes_move_between_slides_wrapping_at_both_ends()
    {
        Play.Start("cena_tutorial");
        Play.Run("wait 1.2");
        var screen = Play.Screen();
        Assert.Equal(0, SlideX(1));
        Assert.Contains("texture slide1_imagem", screen);
        Assert.Contains("\"Slide 1\"", screen);
        Assert.Null(SlideX(2));

        // After 0.4 s the slide change is still moving, so only ranges are checked: slide 1 is
        // leaving to the left and slide 2 is coming in from the right.
        Play.Run("click 1200 710", "wait 0.4");
        Assert.InRange(SlideX(1).Value, -1280, -1);
        Assert.InRange(SlideX(2).Value, 1, 1280);
        // A click and a swipe made while the change is still moving are ignored, so slide 2 ends
        // at rest.
        Play.Run("click 1200 710", "swipe 900 400 300 400", "wait 1");
        Assert.Equal(0, SlideX(2));
        Assert.Null(SlideX(1));
        Assert.Contains("\"Slide 2\"", Play.Screen());

        // Two full forward steps from slide 2 go to 3 and then wrap round to 1.
        Play.Run("click 640 600", "wait 1.1");
        Play.Run("click 640 600", "wait 1.1");
        Assert.Equal(0, SlideX(1));

        // A 50-pixel swipe is too short to count, while a left-to-right swipe from slide 1 wraps
        // back to slide 3.
        Play.Run("swipe 600 400 650 400", "wait 1.1");
        Assert.Equal(0, SlideX(1));
        Play.Run("swipe 300 400 900 400", "wait 1.1");
        Assert.Equal(0, SlideX(3));
        Assert.Null(SlideX(1));
        // A touch that ends where it began is not a swipe, so slide 3 stays.
        Input.SetTouch(640, 400, TouchPhase.Began);
        Play.Run("wait 0.02");
        Input.SetTouch(640, 400, TouchPhase.Ended);
        Play.Run("wait 1.1");
        Assert.Equal(0, SlideX(3));
        Play.Run("swipe 300 400 900 400", "wait 0.4");
        Assert.InRange(SlideX(3).Value, 1, 1280);
        Assert.InRange(SlideX(2).Value, -1280, -1);
    }

    [Fact]
    public void The_timer_moves_the_slides_forward_every_ten_seconds()
    {
        Play.Start("cena_tutorial");
        // At 9.9 s slide 1 is still up; by 11.1 s the timer has advanced it.
        Play.Run("wait 9.9");
        Assert.Equal(0, SlideX(1));
        Play.Run("wait 1.2");
        Assert.Equal(0, SlideX(2));
        Assert.Null(SlideX(1));
        Play.Run("wait 10");
        Assert.Equal(0, SlideX(3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void The_back_button_quits()
    {
        Play.Start("cena_tutorial");
        Play.Run("wait 1.2", "click 80 710");
        Assert.True(Engine.QuitRequested);
    }
}
