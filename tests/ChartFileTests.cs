using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

/// <summary>New chart, save, load and backups.</summary>
public class ChartFileTests : EditorTest
{
    [Theory]
    [InlineData("chart.txt", "Save Data Pathのデータがバイナリ(dat)形式でないです。\nバイナリ(dat)形式のデータを指定してください。")]
    [InlineData("missing/chart.dat", "Save Dataが入るべきフォルダがありません。\n正しいパスを指定してください。")]
    public void SaveChecksThePathAndShowsItsError(string file, string message)
    {
        Run("type SaveDataPath " + folder + "/" + file, "press Save");

        Assert.Equal(message, ErrorText);
        Assert.False(gameManager.isAbleToOperate);
        Run("press ErrorClose");
        Assert.Null(Scenes.Find("Error(Clone)"));
        Assert.True(gameManager.isAbleToOperate);
    }
}
