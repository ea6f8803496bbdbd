/*
 * Checks the editor's timeline through scripted input and direct calls to the game manager. Tempo
 * and note-speed changes are kept as sorted entries keyed by beat, and these tests check how typed
 * values are inserted, replaced or merged. Other tests cover the clamping of typed values,
 * playback to the end of a track, scroll speeds, audio loading and the time readout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>BPM, note speed, beat divide, play and stop, scrolling and the time display.</summary>
public class TimelineTests : EditorTest
{
    /// <summary>Moves the cursor to that time; the beat is worked out on the next frame.</summary>
    void At(float seconds)
    {
        // The beat is only recalculated during a frame, so one frame must run before any assertion
        // that depends on the cursor's beat.
        gameManager.playingTime = seconds;
        Run("frames 1");
    }

    [Fact]
    public void TypedBpmIsInsertedSortedReplacedAndMerged()
    {
        Run("type Bpm 120");
        // At 120 BPM, 4 seconds is 8 beats, so the next tempo is stored at beat 8. Likewise, At(2)
        // below gives beat 4, which lands between 0 and 8.
        At(4);
        Run("type Bpm 60");
        At(2);
        Run("type Bpm 90");
        Assert.Equal(new[] { 0f, 120, 4, 90, 8, 60 }, gameManager.bpm.SelectMany(b => b));

        // The cursor is still on beat 4, so the entry there is replaced instead of a second one
        // being added.
        Run("type Bpm 100");
        Assert.Equal(new[] { 0f, 120, 4, 100, 8, 60 }, gameManager.bpm.SelectMany(b => b));

        // A tempo equal to the previous segment's 120 is redundant, so the entry at beat 4 is
        // dropped.
        Run("type Bpm 120");
        Assert.Equal(new[] { 0f, 120, 8, 60 }, gameManager.bpm.SelectMany(b => b));
    }

    [Theory]
    [InlineData("")]
    [InlineData("-5")]
    public void EmptyOrNonPositiveBpmBecomesOne(string typed)
    {
        // An empty or negative value is forced to 1, both in the field and in the single tempo
        // entry.
        Run("type Bpm " + typed);

        Assert.Equal("1", Scenes.Find<TMP_InputField>("Bpm").text);
        Assert.Equal(new[] { 0f, 1 }, gameManager.bpm.Single());
    }

    [Fact]
    public void CurrentBeatCountsAcrossTempoSegments()
    {
        gameManager.bpm = new List<List<float>> { new List<float> { 0, 120 }, new List<float> { 8, 60 } };

        // The first 8 beats at 120 BPM take 4 s, and the remaining 1.5 s at 60 BPM adds 1.5 beats.
        // The total of 9.5 returns 9 with a remainder of 0.5.
        Assert.Equal(9, gameManager.CalculateCurrntBeat(5.5f));
        Assert.Equal(0.5f, gameManager.beatRemainder, 3);
        Assert.Equal(3, gameManager.CalculateCurrntBeat(1.5f));
    }

    [Fact]
    public void NoteSpeedWithEnterIsInsertedAndShownAsALabel()
    {
        Run("type Bpm 120");
        At(2.125f);
        // 2.125 s at 120 BPM is 4.25 beats, stored as [4, 4, 1, 2], which is beat 4 plus 1/4 with
        // speed 2.
        Run("type NotesSpeed 2", "frames 1");

        Assert.Equal(new[] { 0f, 4, 0, 1, 4, 4, 1, 2 }, gameManager.easyNotesSpeed.SelectMany(s => s));
        Assert.Equal(new[] { "1", "2" }, SpeedLabels());

        Run("type NotesSpeed 3");
        Assert.Equal(new[] { 4f, 4, 1, 3 }, gameManager.easyNotesSpeed[1]);
        At(1);
        // At(1) is beat 2, so [2, 4, 0, 3] is inserted. The later entry with speed 3 now repeats
        // its predecessor and is merged away.
        Run("type NotesSpeed 3");
        Assert.Equal(new[] { 0f, 4, 0, 1, 2, 4, 0, 3 }, gameManager.easyNotesSpeed.SelectMany(s => s));

        Scenes.Find<TMP_InputField>("NotesSpeed").text = "5";
        // Calling Replace without pressing Enter leaves the list unchanged.
        Scenes.Find<ReplacePath>("NotesSpeed").Replace();
        Assert.Equal(2, gameManager.easyNotesSpeed.Count);
    }

    [Theory]
    [InlineData("2.7", 2, "2.7")]
    [InlineData("0.5", 1, "1")]
    public void BeatDivideIsFlooredToAtLeastOne(string typed, float beatDivide, string shown)
    {
        // 2.7 is floored to 2, but the field keeps the typed text. 0.5 floors to 0, is raised to
        // 1, and the field is rewritten.
        Run("type BeatDivide " + typed);

        Assert.Equal(beatDivide, gameManager.beatDivide);
        Assert.Equal(shown, Scenes.Find<TMP_InputField>("BeatDivide").text);
    }

    [Fact]
    public void SpacePlaysTheTrackUntilItsEndAndThePlayButtonStopsIt()
    {
        AudioPlayer.LoadMusic(Wav("song.wav", 3));
        // 60 frames advance playback by 1 s of the 3-second track.
        Run("key Space", "frames 60");
        Assert.True(gameManager.isPlaying);
        Assert.Equal(1, gameManager.playingTime, 2);

        Run("press Play");
        Assert.False(gameManager.isPlaying);
        // 200 frames outlast the remaining 2 s, so playback stops at the track end.
        Run("press Play", "frames 200");
        Assert.False(gameManager.isPlaying);
        Assert.Equal(3, gameManager.playingTime, 1);

        // Starting playback this close to the end restarts from 0.
        gameManager.playingTime = 2.9f;
        gameManager.PlayMusic();
        Assert.Equal(0, gameManager.playingTime);
    }

    [Fact]
    public void Mp3LengthIsRead()
    {
        AudioPlayer.LoadMusic(Path.GetFullPath("data/three-seconds.mp3"));

        // The tolerance is one frame at 60 frames per second.
        Assert.Equal(3, AudioPlayer.musicLength, 1f / 60);
    }

    [Fact]
    public void WavWithoutAudioShowsTheLoadError()
    {
        File.WriteAllText(folder + "/broken.wav", "no audio");

        // A file with a .wav extension but no audio data must show the load error.
        AudioPlayer.LoadMusic(folder + "/broken.wav");

        Assert.Equal("音楽をロードできませんでした。", ErrorText);
    }

    static float NoteHeight()
    {
        return Scenes.Find<NotesMaker>("NotesMaker").notes.Single().transform.position.y;
    }

    [Fact]
    public void WheelAndArrowsScrollAtTheirSpeedsWithinTheTrack()
    {
        AudioPlayer.LoadMusic(Wav("song.wav", 3));
        Run("type Bpm 120");
        gameManager.easyNotes.Add(new List<List<float>> { new List<float> { 2, 4, 0, 1 } });

        // Three wheel frames of 0.1 move the cursor 0.5 s.
        Run("wheel 0.1", "frames 3");
        Assert.Equal(0.5f, gameManager.playingTime, 3);
        Assert.Equal(-2, NoteHeight(), 3);
        Assert.Equal(-4, Scenes.Find("SpeedText").transform.position.y, 3);
        // Each modifier sets a different step over 6 frames: Shift moves +2 s, Alt −0.1 s and
        // Control −1.5 s.
        Run("hold UpArrow LeftShift 6");
        Assert.Equal(2.5f, gameManager.playingTime, 3);
        Run("hold DownArrow LeftAlt 6");
        Assert.Equal(2.4f, gameManager.playingTime, 3);
        Run("hold DownArrow LeftControl 6");
        Assert.Equal(0.9f, gameManager.playingTime, 3);
        // Scrolling is clamped to the track length of 3 s, and the large wheel move below is
        // clamped to 0.
        Run("hold UpArrow LeftControl 60");
        Assert.Equal(3, gameManager.playingTime);
        Run("wheel -10");
        Assert.Equal(0, gameManager.playingTime);
        Assert.Equal(-1, NoteHeight(), 3);
    }

    [Theory]
    [InlineData(125.5f, "02:05:50")]
    [InlineData(61, "01:01:00")]
    public void TimeDisplayShowsMinutesSecondsAndHundredths(float seconds, string shown)
    {
        // 125.5 s shows as 02 minutes, 05 seconds and 50 hundredths.
        At(seconds);

        Assert.Equal(shown, Scenes.Find<TextMeshProUGUI>("Time").text);
    }
}
