/*
 * Writes the chart data held on the sibling GameManager to a binary file and reads it back. Save
 * flattens the composer name, the BPM rows, four note groups and four speed groups into text.
 * Numbers are separated by ',', rows by '~' and groups of rows by '='. Each of the ten sections is
 * then written as a 20-byte length header followed by its UTF-16 text. Load walks the same ten
 * sections in the same order, so the write order in Save and the read order in Load must stay
 * identical.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Text;
using System.Globalization;

public class Saver : MonoBehaviour
{
  /// <summary>
  /// Byte buffers for one file, listed in file order. Each ...Scale array is a 20-byte header
  /// holding the character count of the field after it, as decimal digits in UTF-16 padded with
  /// zero bytes. The field itself holds that many characters at 2 bytes each.
  /// </summary>
  public class data
  {
    public byte[] composerNameScale;
    public byte[] composerName;
    public byte[] bpmScale;
    public byte[] bpm;
    public byte[] easyNotesScale;
    public byte[] easyNotes;
    public byte[] normalNotesScale;
    public byte[] normalNotes;
    public byte[] hardNotesScale;
    public byte[] hardNotes;
    public byte[] masterNotesScale;
    public byte[] masterNotes;

    /// <summary>
    /// The four speed sections come after the four note sections, and Load still completes when the
    /// file ends before them.
    /// </summary>
    public byte[] easySpeedScale;
    public byte[] easySpeed;
    public byte[] normalSpeedScale;
    public byte[] normalSpeed;
    public byte[] hardSpeedScale;
    public byte[] hardSpeed;
    public byte[] masterSpeedScale;
    public byte[] masterSpeed;
  }

  /// <summary>
  /// Cached in Start from the same GameObject; Save or Load called before Start has run would find
  /// it null.
  /// </summary>
  private GameManager gameManagerScript;

  // Start is called before the first frame update
  void Start()
  {
    gameManagerScript = GetComponent<GameManager>();
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Builds the ten section strings, measures them, encodes each as a header plus payload, and
  /// writes them in one pass to saveDataPath or to its backup name.
  /// </summary>
  public void Save()
  {
    // One accumulator per section. Each stays empty when its source list is empty, and Load reads
    // that back as an empty list or, for speeds, a default row.
    string bpmsString = "";
    string easyNotesString = "";
    string normalNotesString = "";
    string hardNotesString = "";
    string masterNotesString = "";
    string easySpeed = "";
    string normalSpeed = "";
    string hardSpeed = "";
    string masterSpeed = "";

    // BPM rows are joined as 'a,b~c,d', so [[0, 120], [4, 150]] gives "0,120~4,150".
    // InvariantCulture keeps '.' as the decimal point, so no locale comma clashes with the ','
    // separator and Load parses with the same culture.
    for (int i = 0; i < gameManagerScript.bpm.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.bpm[i].Count; j++)
      {
        bpmsString += gameManagerScript.bpm[i][j].ToString(CultureInfo.InvariantCulture);
        bpmsString += ",";
      }
      // Drops the row's trailing comma and closes the row with '~'; this relies on every row
      // holding at least one value.
      bpmsString = bpmsString.Remove(bpmsString.Length - 1);
      bpmsString += "~";
    }
    // Removes the final '~'. The guard skips this when there were no rows, since Remove(-1) on an
    // empty string throws.
    if (bpmsString.Length != 0) { bpmsString = bpmsString.Remove(bpmsString.Length - 1); }

    // Notes go one level deeper: values are joined by ',', notes by '~', and each group ends with
    // '='. For example, [[[1, 2], [3]], [[4]]] becomes "1,2~3=4".
    for (int i = 0; i < gameManagerScript.easyNotes.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.easyNotes[i].Count; j++)
      {
        for (int k = 0; k < gameManagerScript.easyNotes[i][j].Count; k++)
        {
          easyNotesString += gameManagerScript.easyNotes[i][j][k].ToString(CultureInfo.InvariantCulture);
          easyNotesString += ",";
        }
        // The note's trailing ',' is replaced by the '~' that separates it from the next note in
        // the group.
        easyNotesString = easyNotesString.Remove(easyNotesString.Length - 1);
        easyNotesString += "~";
      }
      // The group's last '~' is swapped for '=', which is what Load splits groups on.
      easyNotesString = easyNotesString.Remove(easyNotesString.Length - 1);
      easyNotesString += "=";
    }
    // Drops the final '=' when at least one group was written.
    if (easyNotesString.Length != 0) { easyNotesString = easyNotesString.Remove(easyNotesString.Length - 1); }

    // Same three-level encoding as the easy notes, applied to the normal group.
    for (int i = 0; i < gameManagerScript.normalNotes.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.normalNotes[i].Count; j++)
      {
        for (int k = 0; k < gameManagerScript.normalNotes[i][j].Count; k++)
        {
          normalNotesString += gameManagerScript.normalNotes[i][j][k].ToString(CultureInfo.InvariantCulture);
          normalNotesString += ",";
        }
        normalNotesString = normalNotesString.Remove(normalNotesString.Length - 1);
        normalNotesString += "~";
      }
      normalNotesString = normalNotesString.Remove(normalNotesString.Length - 1);
      normalNotesString += "=";
    }
    if (normalNotesString.Length != 0) { normalNotesString = normalNotesString.Remove(normalNotesString.Length - 1); }

    // Same three-level encoding, applied to the hard group.
    for (int i = 0; i < gameManagerScript.hardNotes.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.hardNotes[i].Count; j++)
      {
        for (int k = 0; k < gameManagerScript.hardNotes[i][j].Count; k++)
        {
          hardNotesString += gameManagerScript.hardNotes[i][j][k].ToString(CultureInfo.InvariantCulture);
          hardNotesString += ",";
        }
        hardNotesString = hardNotesString.Remove(hardNotesString.Length - 1);
        hardNotesString += "~";
      }
      hardNotesString = hardNotesString.Remove(hardNotesString.Length - 1);
      hardNotesString += "=";
    }
    if (hardNotesString.Length != 0) { hardNotesString = hardNotesString.Remove(hardNotesString.Length - 1); }

    // Same three-level encoding, applied to the master group.
    for (int i = 0; i < gameManagerScript.masterNotes.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.masterNotes[i].Count; j++)
      {
        for (int k = 0; k < gameManagerScript.masterNotes[i][j].Count; k++)
        {
          masterNotesString += gameManagerScript.masterNotes[i][j][k].ToString(CultureInfo.InvariantCulture);
          masterNotesString += ",";
        }
        masterNotesString = masterNotesString.Remove(masterNotesString.Length - 1);
        masterNotesString += "~";
      }
      masterNotesString = masterNotesString.Remove(masterNotesString.Length - 1);
      masterNotesString += "=";
    }
    if (masterNotesString.Length != 0) { masterNotesString = masterNotesString.Remove(masterNotesString.Length - 1); }

    // Speed rows use the two-level BPM encoding, with ',' inside a row and '~' between rows.
    for (int i = 0; i < gameManagerScript.easyNotesSpeed.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.easyNotesSpeed[i].Count; j++)
      {
        easySpeed += gameManagerScript.easyNotesSpeed[i][j].ToString(CultureInfo.InvariantCulture);
        easySpeed += ",";
      }
      easySpeed = easySpeed.Remove(easySpeed.Length - 1);
      easySpeed += "~";
    }
    if (easySpeed.Length != 0) { easySpeed = easySpeed.Remove(easySpeed.Length - 1); }

    for (int i = 0; i < gameManagerScript.normalNotesSpeed.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.normalNotesSpeed[i].Count; j++)
      {
        normalSpeed += gameManagerScript.normalNotesSpeed[i][j].ToString(CultureInfo.InvariantCulture);
        normalSpeed += ",";
      }
      normalSpeed = normalSpeed.Remove(normalSpeed.Length - 1);
      normalSpeed += "~";
    }
    if (normalSpeed.Length != 0) { normalSpeed = normalSpeed.Remove(normalSpeed.Length - 1); }

    for (int i = 0; i < gameManagerScript.hardNotesSpeed.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.hardNotesSpeed[i].Count; j++)
      {
        hardSpeed += gameManagerScript.hardNotesSpeed[i][j].ToString(CultureInfo.InvariantCulture);
        hardSpeed += ",";
      }
      hardSpeed = hardSpeed.Remove(hardSpeed.Length - 1);
      hardSpeed += "~";
    }
    if (hardSpeed.Length != 0) { hardSpeed = hardSpeed.Remove(hardSpeed.Length - 1); }

    for (int i = 0; i < gameManagerScript.masterNotesSpeed.Count; i++)
    {
      for (int j = 0; j < gameManagerScript.masterNotesSpeed[i].Count; j++)
      {
        masterSpeed += gameManagerScript.masterNotesSpeed[i][j].ToString(CultureInfo.InvariantCulture);
        masterSpeed += ",";
      }
      masterSpeed = masterSpeed.Remove(masterSpeed.Length - 1);
      masterSpeed += "~";
    }
    if (masterSpeed.Length != 0) { masterSpeed = masterSpeed.Remove(masterSpeed.Length - 1); }

    // Lengths are counted in UTF-16 chars. Under Encoding.Unicode each char becomes exactly 2
    // bytes, which sizes the payload arrays below and the ReadBytes counts in Load.
    int composerNameLength = gameManagerScript.composerName.Length;
    int bpmsLength = bpmsString.Length;
    int easyNotesLength = easyNotesString.Length;
    int normalNotesLength = normalNotesString.Length;
    int hardNotesLength = hardNotesString.Length;
    int masterNotesLength = masterNotesString.Length;
    int easySpeedLength = easySpeed.Length;
    int normalSpeedLength = normalSpeed.Length;
    int hardSpeedLength = hardSpeed.Length;
    int masterSpeedLength = masterSpeed.Length;

    data saveData = new data();

    // Every header is 20 bytes, room for 10 UTF-16 digits. That covers any non-negative int, whose
    // largest value, 2147483647, has ten digits. Unused bytes stay zero.
    saveData.composerNameScale = new byte[20];
    // The payload is sized at two bytes per character, so a 5-char name gets 10 bytes.
    saveData.composerName = new byte[composerNameLength * 2];
    saveData.bpmScale = new byte[20];
    saveData.bpm = new byte[bpmsLength * 2];
    saveData.easyNotesScale = new byte[20];
    saveData.easyNotes = new byte[easyNotesLength * 2];
    saveData.normalNotesScale = new byte[20];
    saveData.normalNotes = new byte[normalNotesLength * 2];
    saveData.hardNotesScale = new byte[20];
    saveData.hardNotes = new byte[hardNotesLength * 2];
    saveData.masterNotesScale = new byte[20];
    saveData.masterNotes = new byte[masterNotesLength * 2];

    saveData.easySpeedScale = new byte[20];
    saveData.easySpeed = new byte[easySpeedLength * 2];
    saveData.normalSpeedScale = new byte[20];
    saveData.normalSpeed = new byte[normalSpeedLength * 2];
    saveData.hardSpeedScale = new byte[20];
    saveData.hardSpeed = new byte[hardSpeedLength * 2];
    saveData.masterSpeedScale = new byte[20];
    saveData.masterSpeed = new byte[masterSpeedLength * 2];

    // The header holds the length as decimal text. A length of 11 becomes the chars '1','1', which
    // take 4 bytes and leave 16 zero bytes of padding.
    Encoding.Unicode.GetBytes(composerNameLength.ToString(), 0,
                                    composerNameLength.ToString().Length,
                                    saveData.composerNameScale, 0);
    // The payload is the name's chars in UTF-16 little-endian, filling its array exactly.
    Encoding.Unicode.GetBytes(gameManagerScript.composerName, 0,
                                    composerNameLength,
                                    saveData.composerName, 0);
    Encoding.Unicode.GetBytes(bpmsLength.ToString(), 0,
                                    bpmsLength.ToString().Length,
                                    saveData.bpmScale, 0);
    Encoding.Unicode.GetBytes(bpmsString, 0,
                                    bpmsLength,
                                    saveData.bpm, 0);
    Encoding.Unicode.GetBytes(easyNotesLength.ToString(), 0,
                                    easyNotesLength.ToString().Length,
                                    saveData.easyNotesScale, 0);
    Encoding.Unicode.GetBytes(easyNotesString, 0,
                                    easyNotesLength,
                                    saveData.easyNotes, 0);
    Encoding.Unicode.GetBytes(normalNotesLength.ToString(), 0,
                                    normalNotesLength.ToString().Length,
                                    saveData.normalNotesScale, 0);
    Encoding.Unicode.GetBytes(normalNotesString, 0,
                                    normalNotesLength,
                                    saveData.normalNotes, 0);
    Encoding.Unicode.GetBytes(hardNotesLength.ToString(), 0,
                                    hardNotesLength.ToString().Length,
                                    saveData.hardNotesScale, 0);
    Encoding.Unicode.GetBytes(hardNotesString, 0,
                                    hardNotesLength,
                                    saveData.hardNotes, 0);
    Encoding.Unicode.GetBytes(masterNotesLength.ToString(), 0,
                                    masterNotesLength.ToString().Length,
                                    saveData.masterNotesScale, 0);
    Encoding.Unicode.GetBytes(masterNotesString, 0,
                                    masterNotesLength,
                                    saveData.masterNotes, 0);

    // The speed headers and payloads follow the same header-then-text pattern as the sections
    // above, in easy, normal, hard, master order.
    Encoding.Unicode.GetBytes(easySpeedLength.ToString(), 0,
                                    easySpeedLength.ToString().Length,
                                    saveData.easySpeedScale, 0);
    Encoding.Unicode.GetBytes(easySpeed, 0,
                                    easySpeedLength,
                                    saveData.easySpeed, 0);
    Encoding.Unicode.GetBytes(normalSpeedLength.ToString(), 0,
                                    normalSpeedLength.ToString().Length,
                                    saveData.normalSpeedScale, 0);
    Encoding.Unicode.GetBytes(normalSpeed, 0,
                                    normalSpeedLength,
                                    saveData.normalSpeed, 0);
    Encoding.Unicode.GetBytes(hardSpeedLength.ToString(), 0,
                                    hardSpeedLength.ToString().Length,
                                    saveData.hardSpeedScale, 0);
    Encoding.Unicode.GetBytes(hardSpeed, 0,
                                    hardSpeedLength,
                                    saveData.hardSpeed, 0);
    Encoding.Unicode.GetBytes(masterSpeedLength.ToString(), 0,
                                    masterSpeedLength.ToString().Length,
                                    saveData.masterSpeedScale, 0);
    Encoding.Unicode.GetBytes(masterSpeed, 0,
                                    masterSpeedLength,
                                    saveData.masterSpeed, 0);

    // Writes to the chosen save path unless a backup was requested.
    string path = gameManagerScript.saveDataPath;
    if (gameManagerScript.isBackUp)
    {
      // The backup goes beside the original: "dir/song.dat" becomes "dir/song_backUp.dat", with
      // ".dat" used whatever the original extension was.
      path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_backUp.dat");
    }
    Debug.Log(path);
    // FileMode.Create replaces any existing file, so the previous contents are overwritten
    // completely.
    FileStream saveStream = new FileStream(path, FileMode.Create);
    BinaryWriter saveWriter = new BinaryWriter(saveStream);
    // BinaryWriter.Write(byte[]) writes raw bytes with no length prefix. The fixed-size headers
    // are what let Load find where each payload ends.
    saveWriter.Write(saveData.composerNameScale);
    saveWriter.Write(saveData.composerName);
    saveWriter.Write(saveData.bpmScale);
    saveWriter.Write(saveData.bpm);
    saveWriter.Write(saveData.easyNotesScale);
    saveWriter.Write(saveData.easyNotes);
    saveWriter.Write(saveData.normalNotesScale);
    saveWriter.Write(saveData.normalNotes);
    saveWriter.Write(saveData.hardNotesScale);
    saveWriter.Write(saveData.hardNotes);
    saveWriter.Write(saveData.masterNotesScale);
    saveWriter.Write(saveData.masterNotes);

    saveWriter.Write(saveData.easySpeedScale);
    saveWriter.Write(saveData.easySpeed);
    saveWriter.Write(saveData.normalSpeedScale);
    saveWriter.Write(saveData.normalSpeed);
    saveWriter.Write(saveData.hardSpeedScale);
    saveWriter.Write(saveData.hardSpeed);
    saveWriter.Write(saveData.masterSpeedScale);
    saveWriter.Write(saveData.masterSpeed);

    // Closing the writer flushes its buffered bytes to the stream before the stream itself is
    // closed.
    saveWriter.Close();
    saveStream.Close();

    // The backup flag is cleared once the write finishes, so it applies to a single save and the
    // next one goes to saveDataPath again.
    gameManagerScript.isBackUp = false;
  }

  /// <summary>
  /// Reads the ten sections in Save's order and replaces the GameManager's name, BPM, note and
  /// speed lists with new lists parsed from the text.
  /// </summary>
  public void Load()
  {
    data loadData = new data();
    using FileStream loadStream = new FileStream(gameManagerScript.saveDataPath, FileMode.Open);
    // The reader wraps the stream from the using declaration, which is disposed when the method
    // returns.
    BinaryReader loadReader = new BinaryReader(loadStream);
    // ReadBytes returns fewer bytes, rather than throwing, when the file ends early; the optional
    // speed sections below depend on this.
    loadData.composerNameScale = loadReader.ReadBytes(20);
    // The whole 20-byte header is decoded, so the zero padding written by Save reaches int.Parse
    // as trailing '\0' chars. A non-numeric header makes int.Parse throw, ending Load with earlier
    // sections already applied.
    int composerNameLength = int.Parse(Encoding.Unicode.GetString(loadData.composerNameScale));
    // Reads length × 2 bytes, so a header of "5" reads 10 bytes of name.
    loadData.composerName = loadReader.ReadBytes(composerNameLength * 2);
    gameManagerScript.composerName = Encoding.Unicode.GetString(loadData.composerName);
    loadData.bpmScale = loadReader.ReadBytes(20);
    int bpmsLength = int.Parse(Encoding.Unicode.GetString(loadData.bpmScale));
    loadData.bpm = loadReader.ReadBytes(bpmsLength * 2);
    // The list is replaced rather than cleared, so any earlier reference to the old list still
    // sees the old rows.
    gameManagerScript.bpm = new List<List<float>>();
    List<string> bpmsStringList = Encoding.Unicode.GetString(loadData.bpm).Split('~').ToList();
    // Splitting an empty string yields one "" element, not zero, so the [0] check is what detects
    // an empty section and leaves bpm empty.
    if (bpmsStringList.Count != 0 && bpmsStringList[0] != "")
    {
      for (int i = 0; i < bpmsStringList.Count; i++)
      {
        // Each row is parsed with InvariantCulture to match Save, so "0,120" becomes [0, 120].
        List<float> bpmList = bpmsStringList[i].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
        gameManagerScript.bpm.Add(bpmList);
      }
    }
    loadData.easyNotesScale = loadReader.ReadBytes(20);
    int easyNotesLength = int.Parse(Encoding.Unicode.GetString(loadData.easyNotesScale));
    loadData.easyNotes = loadReader.ReadBytes(easyNotesLength * 2);
    gameManagerScript.easyNotes = new List<List<List<float>>>();
    // Splitting on '=', then '~', then ',' reverses Save, so "1,2~3=4" gives [[[1, 2], [3]],
    // [[4]]].
    List<string> easyNotesStringList = Encoding.Unicode.GetString(loadData.easyNotes).Split('=').ToList();
    for (int i = 0; i < easyNotesStringList.Count; i++)
    {
      // An empty section splits into a single "", so checking [0] skips it and leaves easyNotes
      // empty.
      if (easyNotesStringList.Count != 0 && easyNotesStringList[0] != "")
      {
        List<string> easyNotesInBPMStringList = easyNotesStringList[i].Split('~').ToList();
        List<List<float>> easyNotesInBPMList = new List<List<float>>();
        for (int j = 0; j < easyNotesInBPMStringList.Count; j++)
        {
          List<float> easyNoteList = easyNotesInBPMStringList[j].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
          easyNotesInBPMList.Add(easyNoteList);
        }
        gameManagerScript.easyNotes.Add(easyNotesInBPMList);
      }
    }
    // The normal, hard and master note sections repeat the easy-note parsing, in that file order.
    loadData.normalNotesScale = loadReader.ReadBytes(20);
    int normalNotesLength = int.Parse(Encoding.Unicode.GetString(loadData.normalNotesScale));
    loadData.normalNotes = loadReader.ReadBytes(normalNotesLength * 2);
    gameManagerScript.normalNotes = new List<List<List<float>>>();
    List<string> normalNotesStringList = Encoding.Unicode.GetString(loadData.normalNotes).Split('=').ToList();
    for (int i = 0; i < normalNotesStringList.Count; i++)
    {
      if (normalNotesStringList.Count != 0 && normalNotesStringList[0] != "")
      {
        List<string> normalNotesInBPMStringList = normalNotesStringList[i].Split('~').ToList();
        List<List<float>> normalNotesInBPMList = new List<List<float>>();
        for (int j = 0; j < normalNotesInBPMStringList.Count; j++)
        {
          List<float> normalNoteList = normalNotesInBPMStringList[j].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
          normalNotesInBPMList.Add(normalNoteList);
        }
        gameManagerScript.normalNotes.Add(normalNotesInBPMList);
      }
    }
    loadData.hardNotesScale = loadReader.ReadBytes(20);
    int hardNotesLength = int.Parse(Encoding.Unicode.GetString(loadData.hardNotesScale));
    loadData.hardNotes = loadReader.ReadBytes(hardNotesLength * 2);
    gameManagerScript.hardNotes = new List<List<List<float>>>();
    List<string> hardNotesStringList = Encoding.Unicode.GetString(loadData.hardNotes).Split('=').ToList();
    for (int i = 0; i < hardNotesStringList.Count; i++)
    {
      if (hardNotesStringList.Count != 0 && hardNotesStringList[0] != "")
      {
        List<string> hardNotesInBPMStringList = hardNotesStringList[i].Split('~').ToList();
        List<List<float>> hardNotesInBPMList = new List<List<float>>();
        for (int j = 0; j < hardNotesInBPMStringList.Count; j++)
        {
          List<float> hardNoteList = hardNotesInBPMStringList[j].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
          hardNotesInBPMList.Add(hardNoteList);
        }
        gameManagerScript.hardNotes.Add(hardNotesInBPMList);
      }
    }
    loadData.masterNotesScale = loadReader.ReadBytes(20);
    int masterNotesLength = int.Parse(Encoding.Unicode.GetString(loadData.masterNotesScale));
    loadData.masterNotes = loadReader.ReadBytes(masterNotesLength * 2);
    gameManagerScript.masterNotes = new List<List<List<float>>>();
    List<string> masterNotesStringList = Encoding.Unicode.GetString(loadData.masterNotes).Split('=').ToList();
    for (int i = 0; i < masterNotesStringList.Count; i++)
    {
      if (masterNotesStringList.Count != 0 && masterNotesStringList[0] != "")
      {
        List<string> masterNotesInBPMStringList = masterNotesStringList[i].Split('~').ToList();
        List<List<float>> masterNotesInBPMList = new List<List<float>>();
        for (int j = 0; j < masterNotesInBPMStringList.Count; j++)
        {
          List<float> masterNoteList = masterNotesInBPMStringList[j].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
          masterNotesInBPMList.Add(masterNoteList);
        }
        gameManagerScript.masterNotes.Add(masterNotesInBPMList);
      }
    }

    // Speed lengths start at 0, so a missing section yields an empty buffer and, further down, a
    // default row.
    int easySpeedLength = 0;
    int normalSpeedLength = 0;
    int hardSpeedLength = 0;
    int masterSpeedLength = 0;

    // The speed reads sit in a try, so an IOException is logged instead of escaping after the
    // notes have already been applied.
    try
    {
      loadData.easySpeedScale = loadReader.ReadBytes(20);
      // At end of file ReadBytes returns an empty array. The Length check then keeps the length at
      // 0, and ReadBytes(0) gives an empty payload.
      if (loadData.easySpeedScale.Length != 0) { easySpeedLength = int.Parse(Encoding.Unicode.GetString(loadData.easySpeedScale)); }
      loadData.easySpeed = loadReader.ReadBytes(easySpeedLength * 2);

      loadData.normalSpeedScale = loadReader.ReadBytes(20);
      if (loadData.normalSpeedScale.Length != 0) { normalSpeedLength = int.Parse(Encoding.Unicode.GetString(loadData.normalSpeedScale)); }
      loadData.normalSpeed = loadReader.ReadBytes(normalSpeedLength * 2);

      loadData.hardSpeedScale = loadReader.ReadBytes(20);
      if (loadData.hardSpeedScale.Length != 0) { hardSpeedLength = int.Parse(Encoding.Unicode.GetString(loadData.hardSpeedScale)); }
      loadData.hardSpeed = loadReader.ReadBytes(hardSpeedLength * 2);

      loadData.masterSpeedScale = loadReader.ReadBytes(20);
      if (loadData.masterSpeedScale.Length != 0) { masterSpeedLength = int.Parse(Encoding.Unicode.GetString(loadData.masterSpeedScale)); }
      loadData.masterSpeed = loadReader.ReadBytes(masterSpeedLength * 2);
    }
    catch (IOException readerror)
    {
      // The error is only logged, and parsing continues with whatever speed buffers were read.
      Debug.LogError("Error reading the file: " + readerror.Message);
    }
    // All bytes are in memory by now, so the reader can close before the speed text is parsed.
    loadReader.Close();


    gameManagerScript.easyNotesSpeed = new List<List<float>>();
    // An empty payload decodes to "" and splits into [""], which sends control to the default
    // branch.
    List<string> easySpeedStringList = Encoding.Unicode.GetString(loadData.easySpeed).Split('~').ToList();
    Debug.Log(easySpeedStringList[0]);
    if (easySpeedStringList.Count != 0 && easySpeedStringList[0] != "")
    {
      for (int i = 0; i < easySpeedStringList.Count; i++)
      {
        List<float> speedList = easySpeedStringList[i].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
        gameManagerScript.easyNotesSpeed.Add(speedList);
      }
    }
    else
    {
      // With no saved easy speed rows, a single default row {0, 4, 0, 1} is added so the list is
      // not empty after Load.
      gameManagerScript.easyNotesSpeed.Add(new List<float> { 0.0f, 4.0f, 0.0f, 1.0f });
    }


    // The normal, hard and master speeds follow the same parse-or-default rule with the same
    // default row.
    gameManagerScript.normalNotesSpeed = new List<List<float>>();
    List<string> normalSpeedStringList = Encoding.Unicode.GetString(loadData.normalSpeed).Split('~').ToList();
    if (normalSpeedStringList.Count != 0 && normalSpeedStringList[0] != "")
    {
      for (int i = 0; i < normalSpeedStringList.Count; i++)
      {
        List<float> speedList = normalSpeedStringList[i].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
        gameManagerScript.normalNotesSpeed.Add(speedList);
      }
    }
    else
    {
      gameManagerScript.normalNotesSpeed.Add(new List<float> { 0.0f, 4.0f, 0.0f, 1.0f });
    }

    gameManagerScript.hardNotesSpeed = new List<List<float>>();
    List<string> hardSpeedStringList = Encoding.Unicode.GetString(loadData.hardSpeed).Split('~').ToList();
    if (hardSpeedStringList.Count != 0 && hardSpeedStringList[0] != "")
    {
      for (int i = 0; i < hardSpeedStringList.Count; i++)
      {
        List<float> speedList = hardSpeedStringList[i].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
        gameManagerScript.hardNotesSpeed.Add(speedList);
      }
    }
    else
    {
      gameManagerScript.hardNotesSpeed.Add(new List<float> { 0.0f, 4.0f, 0.0f, 1.0f });
    }

    gameManagerScript.masterNotesSpeed = new List<List<float>>();
    List<string> masterSpeedStringList = Encoding.Unicode.GetString(loadData.masterSpeed).Split('~').ToList();
    if (masterSpeedStringList.Count != 0 && masterSpeedStringList[0] != "")
    {
      for (int i = 0; i < masterSpeedStringList.Count; i++)
      {
        List<float> speedList = masterSpeedStringList[i].Split(',').ToList().ConvertAll(x => float.Parse(x, CultureInfo.InvariantCulture));
        gameManagerScript.masterNotesSpeed.Add(speedList);
      }
    }
    else
    {
      gameManagerScript.masterNotesSpeed.Add(new List<float> { 0.0f, 4.0f, 0.0f, 1.0f });
    }
  }
}
