using UnityEngine;
using Xunit;

public class GalleryLetterTests : RoomTest
{
    [Fact]
    public void the_gallery_shows_the_enemies_met_one_at_a_time_left_right_change_and_b_returns_to_the_room()
    {
        startMenu();
        // what the stage results save: Dog (512), Bird (515) and Cat (518) met
        foreach (int flag in new[] { 512, 515, 518 }) LocalSaveManager.setFlag(flag, 1);
        enterRoom();
        talkInRoom();
        press(KeyCode.I);
        // Dog, the first met, is shown first, and its comment comes from gallery entry 1.
        Assert.True(m_host.runUntil(() => shown("GalleryCanvas/Name") == "Dog", 120));
        Assert.Equal("Male", shown("GalleryCanvas/Sex"));
        Assert.Equal(DatabaseManager.getGallery(1).m_comment, shown("GalleryCanvas/Comment"));

        int m = mark();
        press(KeyCode.RightArrow);
        Assert.True(loggedSince(m, "[SE] 5"));
        Assert.Equal("Bird", shown("GalleryCanvas/Name"));
        Assert.Equal("Female", shown("GalleryCanvas/Sex"));
        // From Bird, two Right presses go to Cat and then wrap to Dog. Left from Dog wraps back to
        // Cat.
        press(KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Equal("Dog", shown("GalleryCanvas/Name"));
        press(KeyCode.LeftArrow);
        Assert.Equal("Cat", shown("GalleryCanvas/Name"));
        Assert.Equal("A sly hunter that fires a spread of shots. Close the distance fast.", shown("GalleryCanvas/Comment"));

        m = mark();
        press(KeyCode.J);
        Assert.True(loggedSince(m, "[SE] 2"));
        Assert.True(m_host.runUntil(() => reached(m, "RoomScene"), 120));
    }

    [Fact]
    public void a_gallery_with_no_enemy_met_shows_nothing_and_left_right_do_nothing()
    {
        startMenu();
        enterRoom();
        talkInRoom();
        press(KeyCode.I);
        Assert.True(m_host.runUntil(() => GameObject.Find("GalleryCanvas") != null, 120));
        m_host.run(10);
        int m = mark();
        press(KeyCode.RightArrow, KeyCode.LeftArrow);
        // With no enemy met, the arrows play no sound and no name is shown.
        Assert.False(loggedSince(m, "[SE] 5"));
        Assert.Null(shown("GalleryCanvas/Name"));
    }

    [Fact]
    public void the_letters_show_those_found_scroll_between_pages_b_returns_and_the_36th_unlocks_tomonari()
    {
        startMenu();
        // what the stage results save: letters 1..35 found
        for (int flag = 601; flag <= 635; flag++) LocalSaveManager.setFlag(flag, 1);
        enterRoom();
        talkInRoom();
        press(KeyCode.U);
        Assert.True(m_host.runUntil(() => shown("LetterCanvas/Title") != null, 120));
        Assert.Equal("Masayuki's Letter    35/36", shown("LetterCanvas/Title"));
        Assert.NotNull(GameObject.Find("LetterCanvas/Page 1/Piece/01"));
        Assert.NotNull(GameObject.Find("LetterCanvas/Page 2/Piece/35"));
        Assert.Null(GameObject.Find("LetterCanvas/Page 2/Piece/36"));
        // At 35 letters TOMONARI is still not unlocked.
        Assert.Equal(0, LocalSaveManager.getFlagCharacter((int)DB_KyoukanInfoType.ID.TOMONARI));

        int m = mark();
        press(KeyCode.RightArrow);
        Assert.True(loggedSince(m, "[SE] 9"));
        m_host.run(30);
        // Right slides page 1 off by one screen width, to -1920, and brings page 2 to 0. Left
        // reverses both.
        Assert.Equal(-1920f, GameObject.Find("LetterCanvas/Page 1").transform.localPosition.x);
        Assert.Equal(0f, GameObject.Find("LetterCanvas/Page 2").transform.localPosition.x);
        press(KeyCode.LeftArrow);
        m_host.run(30);
        Assert.Equal(0f, GameObject.Find("LetterCanvas/Page 1").transform.localPosition.x);
        Assert.Equal(1920f, GameObject.Find("LetterCanvas/Page 2").transform.localPosition.x);

        m = mark();
        press(KeyCode.J);
        Assert.True(m_host.runUntil(() => reached(m, "RoomScene"), 120));

        // Flag 636 is set while in the room. Opening the letters again then shows 36/36, and
        // TOMONARI becomes unlocked.
        LocalSaveManager.setFlag(636, 1);
        talkInRoom();
        press(KeyCode.U);
        Assert.True(m_host.runUntil(() => shown("LetterCanvas/Title") == "Masayuki's Letter    36/36", 120));
        Assert.Equal(1, LocalSaveManager.getFlagCharacter((int)DB_KyoukanInfoType.ID.TOMONARI));
    }

    [Fact]
    public void a_page_turn_eases_in_and_out_half_way_at_half_its_time()
    {
        startMenu();
        enterRoom();
        talkInRoom();
        press(KeyCode.U);
        Assert.True(m_host.runUntil(() => shown("LetterCanvas/Title") != null, 120));
        press(KeyCode.RightArrow);
        // Page 2 goes from 1920 to 0, so halfway is 960. An ease in and out is there at exactly
        // half its time, checked to one decimal.
        m_host.run(6);
        // 15 of its 30 frames
        Assert.Equal(960f, GameObject.Find("LetterCanvas/Page 2").transform.localPosition.x, 1);
    }
}
