/// <summary>
/// Holds a serialized scene name and converts implicitly to and from string, so it can stand where
/// a scene-name string is expected.
/// </summary>
[System.Serializable]
public class SceneObject
{
  [UnityEngine.SerializeField]
  private string m_SceneName;

  public static implicit operator string(SceneObject sceneObject)
  {
    return sceneObject.m_SceneName;
  }
  public static implicit operator SceneObject(string sceneName)
  {
    return new SceneObject { m_SceneName = sceneName };
  }
}
