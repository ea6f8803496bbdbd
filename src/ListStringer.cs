/*
 * Joins a fixed two-row float sample into a ','- and '~'-separated string, then splits a sample
 * comma list and logs one element from it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ListStringer : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    List<List<float>> listSampleDouble = new List<List<float>>();
    listSampleDouble.Add(new List<float> { 1.0f, 2.0f, 3.0f });
    listSampleDouble.Add(new List<float> { 1.0f, 2.0f, 3.0f });
    string str = "";
    for (int i = 0; i < listSampleDouble.Count; i++)
    {
      for (int j = 0; j < listSampleDouble[i].Count; j++)
      {
        str += listSampleDouble[i][j].ToString();
        str += ",";
      }
      // Dropping the row's trailing comma and adding '~' gives "1,2,3~1,2,3" once the final '~' is
      // removed below.
      str = str.Remove(str.Length - 1);
      str += "~";
    }
    str = str.Remove(str.Length - 1);

    string hoge = "0,1,22,3,4,5";
    List<string> strListHoge = hoge.Split(',').ToList();
    // Index 2 of the split list is "22", which is what gets logged.
    Debug.Log(strListHoge[2]);
  }

  // Update is called once per frame
  void Update()
  {

  }
}
