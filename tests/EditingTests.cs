/*
 * Checks editing in the making scene: switching difficulty, the copy dialog, note-type buttons,
 * adding and deleting notes, finishing a push note with Control held, and picking a colour from a
 * swatch. Tests set GameManager's note and speed lists directly, press buttons through Run, and
 * read back both the lists and the drawn objects. A button's state is read from the red channel of
 * its Image: 1 when selected, 0.5 when not. Groups makes one single-note group per beat.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Difficulties, the copy dialog, note types, notes and the palette.</summary>
public class EditingTests : EditorTest
{
    static List<List<List<float>>> Groups(params float[] beats)
    {
        return beats.Select(b => new List<List<float>> { new List<float> { b, 4, 0, 1 } }).ToList();
    }

    static Color Tint(string button)
    {
        return Scenes.Find<Image>(button).color;
    }

    [Fact]
    public void DifficultyButtonsSwitchTintAndRedrawOnlyTheNewNotes()
    {
        gameManager.easyNotes = Groups(1);
        gameManager.hardNotes = Groups(1, 2, 3);
        // A second note in the first hard group, so three groups draw four notes.
        gameManager.hardNotes[0].Add(new List<float> { 1, 4, 2, 1 });
        // A speed row at beat 2 adds the label 4 after the default 1.
        gameManager.hardNotesSpeed.Add(new List<float> { 2, 4, 0, 4 });

        Run("press Hard", "frames 2");

        Assert.Equal(3, gameManager.currentDiffuculty);
        Assert.Equal(1f, Tint("Hard").r);
        Assert.Equal(0.5f, Tint("Easy").r);
        Assert.Equal(4, DrawnNotes());
        Assert.Equal(4, Scenes.Find<NotesMaker>("NotesMaker").notes.Count);
        // Heights are sorted, so the order in which notes are drawn does not matter.
        Assert.Equal(new[] { -2f, -1.5f, -1, 0 }, Engine.objects.Where(o => o.name == "Note(Clone)").Select(o => o.transform.position.y).OrderBy(y => y));
        Assert.Equal(new[] { "1", "4" }, SpeedLabels());

        // With difficulty changes locked, the Easy press is ignored.
        gameManager.isAbleToChangeDifficulty = false;
        Run("press Easy", "frames 2");
        Assert.Equal(3, gameManager.currentDiffuculty);
    }

    [Fact]
    public void CopyDialogCopiesClearsAndGivesInputBack()
    {
        gameManager.easyNotes = Groups(1);
        gameManager.normalNotes = Groups(2, 3);
        gameManager.normalNotesSpeed.Add(new List<float> { 2, 4, 0, 4 });
        gameManager.hardNotes = Groups(4);

        // Copying Easy into Normal replaces Normal's two groups with Easy's one and resets
        // Normal's speeds to the default row.
        Run("press Copy", "press SourceEasy", "press ChangeNormal");
        Assert.False(gameManager.isAbleToOperate);
        Assert.Equal(1f, Tint("SourceEasy").r);
        Assert.Equal(0.5f, Tint("SourceNormal").r);
        Assert.Equal(new[] { 1f, 4, 0, 1 }, gameManager.normalNotes.Single().Single());
        Assert.Equal(new[] { 0f, 4, 0, 1 }, gameManager.normalNotesSpeed.Single());

        // ChangeClear empties Hard and likewise leaves only the default speed row.
        Run("press SourceHard", "press ChangeClear");
        Assert.Empty(gameManager.hardNotes);
        Assert.Equal(new[] { 0f, 4, 0, 1 }, gameManager.hardNotesSpeed.Single());

        Run("press CopyClose");
        Assert.Null(Scenes.Find("CopyDialog(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
        Assert.Equal(1, DrawnNotes());

        // An edit to the copy leaves the source as it was.
        Run("press Normal", "type NotesSpeed 3");
        Assert.Equal(new[] { 0f, 4, 0, 1 }, gameManager.easyNotesSpeed.Single());
    }

    [Fact]
    public void NoteTypesArePickedOrToggled()
    {
        Run("press NotesType2");
        Assert.Equal(2, gameManager.currentNotesType);
        Assert.Equal(1f, Tint("NotesType2").r);

        // NotesType3 turns push noting on, and the current type becomes 4 rather than 3.
        Run("press NotesType3");
        Assert.True(gameManager.isPushNotingOn);
        Assert.Equal(4, gameManager.currentNotesType);
        Assert.Equal(1f, Tint("NotesType3").r);

        // After this sequence the asserts expect end-with-unpress off, start-with-unpress on, push
        // noting off and type 3.
        Run("press NotesType4", "press NotesType5", "press NotesType3");
        Assert.False(gameManager.isEndWithUnpress);
        Assert.True(gameManager.isStartWithUnpress);
        Assert.False(gameManager.isPushNotingOn);
        Assert.Equal(3, gameManager.currentNotesType);
        Assert.Equal(0.5f, Tint("NotesType4").r);

        // While operation is blocked, note-type presses change nothing.
        gameManager.isAbleToOperate = false;
        Run("press NotesType1");
        Assert.Equal(3, gameManager.currentNotesType);
    }

    [Fact]
    public void AddedNotesAreSortedAppendedAndDeletedByGroup()
    {
        gameManager.AddNotes(new List<float> { 4, 4, 0, 1 }, -1);
        gameManager.AddNotes(new List<float> { 2, 4, 2, 1 }, -1);
        // Second argument -2 puts this beat-2 note in its own group at index 1, after the earlier
        // beat-2 group.
        gameManager.AddNotes(new List<float> { 2, 2, 1, 5 }, -2);
        // Argument 1 adds this note to group 1, giving it two notes.
        gameManager.AddNotes(new List<float> { 3, 4, 0, 1 }, 1);

        Assert.Equal(new[] { 2f, 2, 4 }, gameManager.easyNotes.Select(g => g[0][0]));
        Assert.Equal(5, gameManager.easyNotes[1][0][3]);
        Assert.Equal(1, gameManager.pushNotingInfo);
        Assert.Equal(2, gameManager.easyNotes[1].Count);

        Scenes.Find<NotesMaker>("NotesMaker").Write();
        // Removes group 0, leaving the two-note group at beat 2 and the beat-4 group: three notes
        // drawn.
        gameManager.DeleteNotes(new List<int> { 0, 0 });
        Assert.Equal(new[] { 2f, 4 }, gameManager.easyNotes.Select(g => g[0][0]));
        Run("frames 2");
        Assert.Equal(3, DrawnNotes());
    }

    [Fact]
    public void PushNotingFinishesOnMouseUpOnlyWithControl()
    {
        gameManager.isPushNoting = true;
        gameManager.isAbleToChangeDifficulty = false;
        gameManager.pushNotingInfo = 0;

        // Without Control, a frame leaves push noting running.
        Run("frames 1");
        Assert.True(gameManager.isPushNoting);

        // Holding Control ends it, resets pushNotingInfo to -1 and allows difficulty changes
        // again.
        Run("hold LeftControl 1");
        Assert.False(gameManager.isPushNoting);
        Assert.Equal(-1, gameManager.pushNotingInfo);
        Assert.True(gameManager.isAbleToChangeDifficulty);
    }

    [Fact]
    public void ClickingASwatchTakesItsColour()
    {
        NotesSettingManager settings = Scenes.Find<NotesSettingManager>("NotesSettingManager");
        Assert.Equal(new[] { 0f, 0.5f, 0 }, new[] { settings.colorSlider.value, settings.whiteSlider.value, settings.blackSlider.value });
        Run("frames 1");
        GameObject swatch = Engine.objects.Last(o => o.name == "Swatch(Clone)");
        // The test converts world units to pixels as a tenth of the screen height, 75.6 at 756
        // pixels, with the origin at the screen centre.
        float pixelsPerUnit = Screen.height / 10f;

        Run($"click {Screen.width / 2f + swatch.transform.position.x * pixelsPerUnit} {Screen.height / 2f + swatch.transform.position.y * pixelsPerUnit}");

        // The clicked swatch is (0.5, 0.5, 1); the sliders then read 2/3, 0.5 and 0 to three
        // places.
        Assert.Equal(new Color(0.5f, 0.5f, 1), settings.currentColor);
        Assert.Equal(2f / 3, settings.colorSlider.value, 3);
        Assert.Equal(0.5f, settings.whiteSlider.value, 3);
        Assert.Equal(0, settings.blackSlider.value, 3);
    }
}
